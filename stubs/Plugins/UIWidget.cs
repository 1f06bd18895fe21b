// Stand-in for the UI add-on: a drawn element holding colour, alpha, size and depth.
using System;
using UnityEngine;

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;

	[SerializeField] private int mWidth = 100;
	[SerializeField] private int mHeight = 100;

	public event Action onChange;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { SetSize(value, mHeight); }
	}

	public int height
	{
		get { return mHeight; }
		set { SetSize(mWidth, value); }
	}

	private void SetSize(int w, int h)
	{
		if (w == mWidth && h == mHeight) return;
		mWidth = w;
		mHeight = h;
		if (onChange != null) onChange();
	}
}
