using Lorrevia.Input;
using UnityEngine;

/// <summary>
/// A selectable menu object linked to its neighbours: arrow keys move the selection to a linked
/// neighbour through the button controller above it, and Interact clicks the object while it is
/// selected and the menus take input.
/// </summary>
[AddComponentMenu("NGUI/Interaction/Milk Button Keys")]
public class MilkUIButtonKeys : MonoBehaviour
{
	public bool startsSelected;
	public bool SelectOnHover;
	public MilkUIButtonKeys selectOnLeft;
	public MilkUIButtonKeys selectOnRight;
	public MilkUIButtonKeys selectOnUp;
	public MilkUIButtonKeys selectOnDown;

	private MilkUIButtonController controller;

	public MilkUIButtonController Controller
	{
		get
		{
			if (controller == null) controller = NGUITools.FindInParents<MilkUIButtonController>(gameObject);
			return controller;
		}
	}

	void OnKey(KeyCode key)
	{
		if (!NGUITools.GetActive(this)) return;

		MilkUIButtonKeys next = null;
		switch (key)
		{
			case KeyCode.LeftArrow: next = selectOnLeft; break;
			case KeyCode.RightArrow: next = selectOnRight; break;
			case KeyCode.UpArrow: next = selectOnUp; break;
			case KeyCode.DownArrow: next = selectOnDown; break;
		}
		if (next == null) return;

		// The controller raises its selection change; without one only NGUI's selection moves.
		if (Controller != null)
		{
			Controller.selectedObject = next.gameObject;
		}
		else
		{
			UICamera.selectedObject = next.gameObject;
		}
	}

	void Update()
	{
		if (UICamera.selectedObject == gameObject && InputManager.Instance.Enabled && InputManager.MenuInteract())
		{
			gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}
