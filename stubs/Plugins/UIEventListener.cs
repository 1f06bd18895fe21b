// Stand-in for the UI add-on: forwards an object's click, press and select messages to delegates.
using System;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public event Action<GameObject> onClick;
	public event Action<GameObject, bool> onPress;
	public event Action<GameObject, bool> onSelect;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}

	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}

	void OnPress(bool isPressed)
	{
		if (onPress != null) onPress(gameObject, isPressed);
	}

	void OnSelect(bool selected)
	{
		if (onSelect != null) onSelect(gameObject, selected);
	}
}
