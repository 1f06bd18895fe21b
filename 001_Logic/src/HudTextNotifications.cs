/*
 * Shows the level's theme and number when the stage starts, and a key message when the player
 * gains a key, playing the legacy animation each time. On enable, the animation is reset to its
 * first frame.
 */
using Logic;
using Lorrevia.Utils;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class HudTextNotifications : MonoBehaviour
{
	public UILabel TitleLabel;
	public UILabel SubtitleLabel;
	
	private UIWidget widget;

	private void Awake()
	{
		widget = GetComponent<UIWidget>();
	}

	private void Start()
	{
		StageScript.Instance.PlayerLogic.OnKeyChange += PlayerLogic_OnKeyChange;
		Instance_OnStartLevel();
		widget.alpha = 0.0f;
	}
	
	private void Instance_OnStartLevel()
	{
		TitleLabel.text = Localization.Get(Parsing.GetThemeText(GameGlobals.GetLevelTheme(StageScript.Instance.CurrentLevel, StageScript.Instance.Difficulty)));
		// The level is shown one-based, so CurrentLevel 0 reads as Level 1.
		SubtitleLabel.text = Localization.Get("Level") + " " + GameMath.IntToString(StageScript.Instance.CurrentLevel + 1);

		animation.Play();
	}
	
	private void OnDestroy ()
	{
		if (StageScript.Instance == null || StageScript.Instance.PlayerLogic == null || StageScript.Instance.PlayerMove == null) return;
		StageScript.Instance.PlayerLogic.OnKeyChange -= PlayerLogic_OnKeyChange;
	}

	private void PlayerLogic_OnKeyChange(bool hasKey)
	{
		// Losing the key shows nothing.
		if (hasKey)
		{
			TitleLabel.text = Localization.Get("GotKeyTitle");
			SubtitleLabel.text = Localization.Get("GotKeyText");
			
			animation.Play();
		}
	}
	
	private void OnEnable()
	{
		animation.Rewind();
		// Enabling the clip just for Sample applies its pose at the rewound time. Disabling it
		// again stops it from advancing on its own.
		animation["TextNotification"].enabled = true;
		animation.Sample();
		animation["TextNotification"].enabled = false;
	}
}
