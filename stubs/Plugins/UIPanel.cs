// Stand-in for the UI add-on: a panel grouping the widgets under it (alpha, depth, clip rect).
using UnityEngine;

public class UIPanel : UIRect
{
	public int depth;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;

	[SerializeField] private float mAlpha = 1f;
	// Clip rect: x, y, width, height; read while clipping is on.
	[SerializeField] private Vector4 mClipRegion;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public float width
	{
		get { return clipping != UIDrawCall.Clipping.None ? mClipRegion.z : ScreenSize().x; }
	}

	public float height
	{
		get { return clipping != UIDrawCall.Clipping.None ? mClipRegion.w : ScreenSize().y; }
	}

	public void SetRect(float x, float y, float width, float height)
	{
		mClipRegion = new Vector4(x, y, width, height);
	}

	// The screen in UI units: the root keeps its active height, the width follows the aspect.
	private Vector2 ScreenSize()
	{
		UIRoot r = root;
		if (r == null || Screen.height <= 0) return new Vector2(Screen.width, Screen.height);
		return new Vector2(Mathf.Round((float)Screen.width * r.activeHeight / Screen.height), r.activeHeight);
	}
}
