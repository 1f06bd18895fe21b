// Stand-in for the UI add-on: a font asset; a replacement font stands in for it when set.
using UnityEngine;

public class UIFont : ScriptableObject
{
	public UIFont replacement;
}
