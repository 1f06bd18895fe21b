// Stand-in for the UI add-on: helpers for UI objects (add a child from a prefab, active state, depth, parents).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	// The copy keeps the prefab's local position, rotation and scale under the new parent, and takes
	// the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = prefab.transform.localPosition;
			t.localRotation = prefab.transform.localRotation;
			t.localScale = prefab.transform.localScale;
			go.layer = parent.layer;
		}
		return go;
	}

	public static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	// Taken out of its parent at once, so lists of children no longer see it; destroyed at the end of the frame.
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go != null ? FindInParents<T>(go.transform) : null;
	}

	public static T FindInParents<T>(Transform t) where T : Component
	{
		for (; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	// Nothing is heard.
	public static void PlaySound(AudioClip clip)
	{
	}

	// Raises the depth of the panels under the object, or of its widgets when it holds no panel.
	public static void AdjustDepth(GameObject go, int adjustment)
	{
		if (go == null) return;
		UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
		if (panels.Length > 0)
		{
			foreach (UIPanel panel in panels) panel.depth += adjustment;
			return;
		}
		foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true)) widget.depth += adjustment;
	}

	// Moves the object's widgets above the other widgets of its panel.
	public static void BringForward(GameObject go)
	{
		ShiftDepth(go, true);
	}

	// Moves the object's widgets below the other widgets of its panel.
	public static void PushBack(GameObject go)
	{
		ShiftDepth(go, false);
	}

	private static void ShiftDepth(GameObject go, bool forward)
	{
		if (go == null) return;
		UIWidget[] mine = go.GetComponentsInChildren<UIWidget>(true);
		if (mine.Length == 0) return;

		Transform area = go.transform.parent;
		UIPanel panel = FindInParents<UIPanel>(area);
		if (panel != null) area = panel.transform;
		if (area == null) return;

		var own = new HashSet<UIWidget>(mine);
		int ownMin = int.MaxValue, ownMax = int.MinValue, otherMin = int.MaxValue, otherMax = int.MinValue;
		foreach (UIWidget w in area.GetComponentsInChildren<UIWidget>(true))
		{
			if (own.Contains(w))
			{
				ownMin = Mathf.Min(ownMin, w.depth);
				ownMax = Mathf.Max(ownMax, w.depth);
			}
			else
			{
				otherMin = Mathf.Min(otherMin, w.depth);
				otherMax = Mathf.Max(otherMax, w.depth);
			}
		}
		if (otherMax == int.MinValue) return;

		int adjustment = 0;
		if (forward && otherMax >= ownMin) adjustment = otherMax + 1 - ownMin;
		if (!forward && otherMin <= ownMax) adjustment = otherMin - 1 - ownMax;
		foreach (UIWidget w in mine) w.depth += adjustment;
	}
}
