using Lorrevia.Utils;
using UnityEngine;

/// <summary>
/// Shows the value of the slider above it on its label, mapped from 0..1 to MinValue..MaxValue.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class UISliderValue : MonoBehaviour
{
	public float MinValue;
	public float MaxValue = 1f;

	private UISlider slider;
	private UILabel label;

	void Start()
	{
		label = GetComponent<UILabel>();
		slider = NGUITools.FindInParents<UISlider>(gameObject);
		EventDelegate.Add(slider.onChange, UpdateValue);
		UpdateValue();
	}

	void UpdateValue()
	{
		label.text = GameMath.FloatToString(Mathf.Lerp(MinValue, MaxValue, slider.value));
	}
}
