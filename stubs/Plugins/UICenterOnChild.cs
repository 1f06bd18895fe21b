// Stand-in for the UI add-on: scrolls its scroll view so that a child sits at the view's centre.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public void CenterOn(Transform target)
	{
		UIScrollView view = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (view == null || target == null) return;

		// The target's offset inside the scrolled content.
		Vector3 offset = Vector3.zero;
		for (Transform t = target; t != null && t != view.transform; t = t.parent)
		{
			offset += t.localPosition;
		}
		view.transform.localPosition = view.StartPosition - offset;
	}
}
