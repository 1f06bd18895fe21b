using Logic.CharacterClasses;
using UnityEngine;

namespace Logic.GameEvents
{
	/// <summary>
	/// One class on the character selection: its name and title, and its description, or for a
	/// locked class the progress towards unlocking it.
	/// </summary>
	public class CharacterSheetScript : MonoBehaviour
	{
		public UILabel NameLabel;
		public UILabel TitleLabel;
		public UILabel DescriptionLabel;

		public void SetCharacter(CharacterClass characterClass)
		{
			NameLabel.text = Localization.Get(characterClass.Id + "Name");
			TitleLabel.text = Localization.Get(characterClass.Id);
			DescriptionLabel.text = UnlockManager.Instance.IsUnlocked(characterClass.Id)
				? Localization.Get(characterClass.Id + "Desc")
				: characterClass.GetUnlockProgressText();
		}
	}
}
