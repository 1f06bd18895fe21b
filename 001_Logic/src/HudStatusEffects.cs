/*
 * Creates three hidden status labels under a UIGrid and, each frame, shows or hides them to match
 * the player's infinite-mana and invulnerability states and the stage's cheat flag. Any visibility
 * change sets a flag, so the grid is repositioned once and closes gaps left by hidden labels.
 */
using UnityEngine;

public class HudStatusEffects : MonoBehaviour 
{
	public GameObject LabelPrefab;

	private UIGrid grid;

	private GameObject infiniteMana;
	private GameObject invencibility;
	private GameObject cheater;

	/// <summary>
	/// Starts true so the first Update lays out the grid.
	/// </summary>
	private bool refresh = true;

	private void Start() 
	{
		grid = GetComponent<UIGrid>();

		infiniteMana = NGUITools.AddChild(gameObject, LabelPrefab);
		UILabel label = infiniteMana.GetComponent<UILabel>();
		label.text = Localization.Get("StatusInfiniteMana");
		infiniteMana.SetActive(false);
		NGUITools.PushBack(infiniteMana);
		
		invencibility = NGUITools.AddChild(gameObject, LabelPrefab);
		label = invencibility.GetComponent<UILabel>();
		label.text = Localization.Get("StatusInvencibility");
		invencibility.SetActive(false);
		NGUITools.PushBack(invencibility);

		cheater = NGUITools.AddChild(gameObject, LabelPrefab);
		label = cheater.GetComponent<UILabel>();
		label.text = Localization.Get("StatusCheatsEnabled");
		cheater.SetActive(false);
		NGUITools.PushBack(cheater);
	}

	private void Update()
	{
		if (StageScript.Instance != null)
		{
			var player = StageScript.Instance.PlayerLogic;

			// Toggling instead of assigning is enough, because the branch runs only when the
			// desired state and the label disagree.
			if ((player.HasInfiniteAmmo || player.InfiniteManaUntilHit) != (this.infiniteMana.activeSelf))
			{
				this.refresh = true;
				this.infiniteMana.SetActive(!this.infiniteMana.activeSelf);
			}

			// Permanent or timed invulnerability both count. For example, a timer of 0.5 keeps the
			// label shown.
			if ((player.IsInvulnerable || player.InvulnerabilityTimeLeft > 0.0f) != (this.invencibility.activeSelf))
			{
				this.refresh = true;
				this.invencibility.SetActive(!this.invencibility.activeSelf);
			}

			if (StageScript.Instance.Cheated != (this.cheater.activeSelf))
			{
				this.refresh = true;
				this.cheater.SetActive(!this.cheater.activeSelf);
			}
		}

		if (this.refresh && this.grid != null)
		{
			this.grid.Reposition();
			this.refresh = false;
		}
	}
}
