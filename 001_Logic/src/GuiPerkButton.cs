/*
 * Fills a perk button's child name, description, level and icon widgets from a PlayerPerk, finding
 * each child by its name under this transform.
 */
using UnityEngine;
using Lorrevia.Utils;

[RequireComponent(typeof(UIWidget))]
public class GuiPerkButton : MonoBehaviour
{
	UIWidget	widget;

    void Awake()
    {
        widget = GetComponent<UIWidget>();
    }

    public void SetPerk(PlayerPerks.PlayerPerk perk)
    {
        // Each child is looked up by exact name, so a missing "Name", "Description", "Level",
        // "LevelBG" or "Image" child makes the .gameObject access throw.
        GameObject title = transform.Find("Name").gameObject;
        UILabel titleLabel = title.GetComponent<UILabel>();
        // The label gets the perk Id before UILocalize is enabled, so the Id serves as the
        // localization key.
        titleLabel.text = perk.Id;
        UILocalize titleLocalize = title.GetComponent<UILocalize>();
        titleLocalize.enabled = true;

        GameObject description = transform.Find("Description").gameObject;
        UILabel descriptionLabel = description.GetComponent<UILabel>();
        // The description key is the Id with "Desc" appended, e.g. "Speed" becomes "SpeedDesc".
        descriptionLabel.text = perk.Id + "Desc";
        UILocalize descriptionLocalize = description.GetComponent<UILocalize>();
        descriptionLocalize.enabled = true;
        
        if (perk.PerkCategory == PerkCategories.Accumulative)
        {
            transform.Find("LevelBG").gameObject.SetActive(true);
            GameObject level = transform.Find("Level").gameObject;
            level.SetActive(true);
            UILabel levelLabel = level.GetComponent<UILabel>();
            // Level is shown one-based: a stored level 0 displays "1".
            levelLabel.text = GameMath.IntToString((perk.Level + 1));
        }
        else
        {
            // Both badge objects are hidden explicitly, so they never stay visible from an earlier
            // accumulative perk.
            transform.Find("LevelBG").gameObject.SetActive(false);
            transform.Find("Level").gameObject.SetActive(false);
        }
        GameObject sprite = transform.Find("Image").gameObject;
        UISprite spriteSprite = sprite.GetComponent<UISprite>();
        // The icon uses the perk Id as its sprite name.
        spriteSprite.spriteName = perk.Id;
    }
}
