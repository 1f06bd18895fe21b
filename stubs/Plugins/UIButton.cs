// Stand-in for the UI add-on: a button; its OnClick message runs its click delegates.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string normalSprite;

	void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}
