// Stand-in for the UI add-on: a checkbox; a click flips its value.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool value;

	void OnClick()
	{
		if (enabled) value = !value;
	}
}
