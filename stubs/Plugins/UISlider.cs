// Stand-in for the UI add-on: a slider from 0 to 1, optionally in steps; a change runs its onChange delegates.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public int numberOfSteps;
	public UIWidget foregroundWidget;
	public Transform thumb;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] private float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
			if (v == mValue) return;
			mValue = v;
			ForceUpdate();
			EventDelegate.Execute(onChange);
		}
	}

	// The foreground shows the value as its fill.
	public void ForceUpdate()
	{
		UISprite sprite = foregroundWidget as UISprite;
		if (sprite != null) sprite.fillAmount = mValue;
	}
}
