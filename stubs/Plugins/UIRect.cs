// Stand-in for the UI add-on: the common base of widgets and panels (alpha chained through the parents, the root).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	public float finalAlpha
	{
		get
		{
			UIRect parent = ParentRect();
			return parent != null ? alpha * parent.finalAlpha : alpha;
		}
	}

	public UIRoot root
	{
		get { return NGUITools.FindInParents<UIRoot>(gameObject); }
	}

	private UIRect ParentRect()
	{
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			UIRect rect = t.GetComponent<UIRect>();
			if (rect != null) return rect;
		}
		return null;
	}
}
