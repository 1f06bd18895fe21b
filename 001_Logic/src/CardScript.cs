using Lorrevia.Utils;
using UnityEngine;

/// <summary>
/// A card showing one item: name, description and image, plus the level of a perk. The texts are
/// localization keys made from the id (the description appends "Desc"); a locked item shows as
/// locked.
/// </summary>
public class CardScript : MonoBehaviour
{
	public UILabel NameLabel;
	public UILabel DescriptionLabel;
	public UILabel LevelLabel;
	public UISprite Image;

	public void SetItem(UnlockManager.UnlockItem item)
	{
		if (!item.IsUnlocked)
		{
			Show("PerkLocked", "ItemLocked", 0);
		}
		else if (item.UnlockType == UnlockManager.UnlockType.Weapon)
		{
			Show(item.Id, WeaponDefinitionManager.GetWeapon(item.Id).IconId, 0);
		}
		else
		{
			Show(item.Id, item.Id, 0);
		}
	}

	public void SetPerk(PlayerPerks.PlayerPerk perk, int level)
	{
		// Only accumulative perks have levels to show.
		Show(perk.Id, perk.Id, perk.PerkCategory == PerkCategories.Accumulative ? level : 0);
	}

	private void Show(string id, string image, int level)
	{
		NameLabel.text = Localization.Get(id);
		DescriptionLabel.text = Localization.Get(id + "Desc");
		Image.spriteName = image;
		LevelLabel.gameObject.SetActive(level > 0);
		LevelLabel.text = GameMath.IntToString(level);
	}
}
