/*
 * Fills two labels from a shrine effect, the title keyed by its category and the subtitle by its
 * id, and restarts the legacy animation on each enable.
 */
using Logic;
using Logic.Shrine;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class HudShrineNotification : MonoBehaviour
{
	public UILabel TitleLabel;
	public UILabel SubtitleLabel;

	private UIWidget widget;

	private void Awake()
	{
		widget = GetComponent<UIWidget>();
	}

	public void Init(ShrineEffect effect)
	{
		TitleLabel.text = Localization.Get("Shrine_" + effect.ShrineCategory);
		SubtitleLabel.text = Localization.Get(effect.Id);
	}

	private void OnEnable()
	{
		animation.Rewind();
		animation.Play();
	}
}
