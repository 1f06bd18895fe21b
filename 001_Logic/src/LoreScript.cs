/*
 * Shows one lore entry's localised title and text, restarting the text's typewriter effect if it
 * has one; the resume button resumes the stage when a game is running and closes the panel.
 */
using UnityEngine;
using Config;
using Logic.Lore;
using Lorrevia.GameUtils.Mode;

public class LoreScript : MonoBehaviour
{
	public UILabel title;
	public UILabel text;

	private TypewriterEffect typewriter;
	
	private void Awake() {
		typewriter = text.GetComponent<TypewriterEffect>();
		AudioSource audioSource = text.GetComponent<AudioSource>();
		audioSource.volume = Config.GameConfig.SoundVolume;
	}

	public void Init(Lore lore) {
		title.text = Localization.Get(lore.TitleId);
		text.text = Localization.Get(lore.Id);
		
		if (typewriter != null) typewriter.ResetToBeginning();
	}

	public void ResumeButtonClick() {
		if (GameManager.CurrentGame != null) {
			StageScript.Instance.Resume();
		}

		PanelManager.Instance.Pop();
	}
}
