// Stand-in for the UI add-on: a scrolled panel; scrolling moves its transform from the start position.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public UISlider verticalScrollBar;

	private bool mHasStart;
	private Vector3 mStart;

	public UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	public void ResetPosition()
	{
		transform.localPosition = StartPosition;
		if (verticalScrollBar != null) verticalScrollBar.value = 0f;
	}

	// The place of the content before any scrolling, taken when first needed.
	internal Vector3 StartPosition
	{
		get
		{
			if (!mHasStart)
			{
				mStart = transform.localPosition;
				mHasStart = true;
			}
			return mStart;
		}
	}
}
