/*
 * Fills two labels with a secret's localized title and description and plays the legacy animation.
 */
using Lorrevia;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class HudSecretNotification : MonoBehaviour
{
	public UILabel TitleLabel;
	public UILabel SubtitleLabel;
	
	private UIWidget widget;

	private void Awake()
	{
		widget = GetComponent<UIWidget>();
	}

	public void Init(string secretId)
	{
		TitleLabel.text = Localization.Get("Secret" + secretId);
		SubtitleLabel.text = Localization.Get("Secret" + secretId + "Desc");
		animation.Play();
	}

	private void OnEnable()
	{
		// Rewinding first restarts the animation from its beginning each time the object is
		// re-enabled.
		animation.Rewind();
		animation.Play();
	}
}
