// Stand-in for the UI add-on: the UI event camera (selected object, control scheme, touch and key messages).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ControlScheme
	{
		Mouse,
		Touch,
		Controller,
	}

	public class MouseOrTouch
	{
		public GameObject current;
		public GameObject last;
		public GameObject pressed;
	}

	private static List<UICamera> sList = new List<UICamera>();
	private static GameObject sSelected;

	public static ControlScheme currentScheme = ControlScheme.Mouse;
	public static MouseOrTouch controller = new MouseOrTouch();
	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -1;
	public static KeyCode currentKey = (KeyCode)0;
	public static bool inputHasFocus;
	// The object under the mouse; the console has no mouse, so nothing is ever under it.
	public static GameObject hoveredObject;

	public bool useMouse = true;
	public bool useKeyboard = true;
	public KeyCode submitKey0 = KeyCode.Return;
	public KeyCode submitKey1 = KeyCode.None;
	public KeyCode cancelKey0 = KeyCode.Escape;
	public KeyCode cancelKey1 = KeyCode.None;

	// The camera of the first enabled UI camera, which also handles the input.
	public static Camera mainCamera
	{
		get { return sList.Count > 0 ? sList[0].GetComponent<Camera>() : null; }
	}

	// Changing the selection sends OnSelect(false) to the old object and OnSelect(true) to the new one.
	public static GameObject selectedObject
	{
		get { return sSelected; }
		set
		{
			if (sSelected == value) return;
			GameObject old = sSelected;
			sSelected = value;
			Notify(old, "OnSelect", false);
			Notify(value, "OnSelect", true);
		}
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		if (obj == null)
		{
			go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}

	// A press sends OnPress(true) to the touch's current object; a release sends OnPress(false) to the
	// pressed one and OnClick when the touch is still on it.
	public void ProcessTouch(bool pressed, bool released)
	{
		MouseOrTouch touch = currentTouch;
		if (touch == null) return;
		if (pressed)
		{
			touch.pressed = touch.current;
			Notify(touch.pressed, "OnPress", true);
		}
		if (released)
		{
			GameObject go = touch.pressed;
			touch.pressed = null;
			if (go != null)
			{
				Notify(go, "OnPress", false);
				if (go == touch.current) Notify(go, "OnClick", null);
			}
		}
	}

	public virtual void ProcessOthers()
	{
	}

	protected void OnEnable()
	{
		sList.Add(this);
	}

	protected void OnDisable()
	{
		sList.Remove(this);
	}

	protected void Update()
	{
		if (sList.Count > 0 && sList[0] == this)
		{
			ProcessOthers();
		}
	}
}
