/*
 * Draws one unlockable as an icon in the unlock panel. SetItem looks up the perk, weapon or amulet
 * behind the item's Id and shows its icon, or a locked placeholder. It tints the border by type,
 * and grey while the item is locked. Clicking or selecting the icon reports the item to the owning
 * UnlockPanelScript, which previews it.
 */
using UnityEngine;
using Logic.Perks;
using Logic.Amulets;
using Lorrevia.Utils;
using Lorrevia.Game;


class UnlockIconScript : MonoBehaviour
{
    private UnlockPanelScript panelScript;
    private UnlockManager.UnlockItem unlockItem;

    public void SetItem(UnlockManager.UnlockItem ui, UnlockPanelScript panelScript)
    {
        UISprite border = SceneUtils.GetChild(gameObject, "Border").GetComponent<UISprite>();

        this.unlockItem = ui;
        this.panelScript = panelScript;

        // Perks keep the prefab's border colour, weapons get blue and amulets red; a type outside
        // these three sets neither icon nor colour.
        switch (ui.UnlockType)
        {
            case UnlockManager.UnlockType.Perk:
                SetPerk(PerkManager.GetPerk(ui.Id));
                break;
            case UnlockManager.UnlockType.Weapon:
                SetWeapon(WeaponDefinitionManager.GetWeapon(ui.Id));
                border.color = new Color(0.1f, 0.6f, 1.0f);
                break;
            case UnlockManager.UnlockType.Amulet:
                SetAmulet(AmuletManager.GetAmulet(ui.Id));
                border.color = new Color(1.0f, 0.1f, 0.1f);
                break;
        }

        // This runs after the switch, so a locked item's grey replaces the type colour.
        if (!ui.IsUnlocked)
        {
            border.color = new Color(0.3f, 0.3f, 0.3f);
        }
    }

    /// <summary>
    /// Sets the Icon child's sprite, and also the UIButton's normal sprite when the object has one.
    /// </summary>
    private void updateImage(string image)
    {
        GameObject iconGO = transform.Find("Icon").gameObject;
        UISprite icon = iconGO.GetComponent<UISprite>();
        icon.spriteName = image;

        UIButton button = GetComponent<UIButton>();
        if (button == null)
        {
            return;
        }

        button.normalSprite = image;
    }

    private void SetPerk(Perk p)
    {
        // When the lookup found nothing, the icon is left as it was.
        if (p == null)
        {
            return;
        }

        updateImage(unlockItem.IsUnlocked ? p.Id : "ItemLocked");
    }

    private void SetWeapon(WeaponDefinition ws)
    {
        if (ws == null)
        {
            return;
        }

        updateImage(unlockItem.IsUnlocked ? ws.IconId : "ItemLocked");
    }

    private void SetAmulet(Amulet amulet)
    {
        if (amulet == null)
        {
            return;
        }

        updateImage(unlockItem.IsUnlocked ? amulet.Id : "ItemLocked");
    }

    public void OnClick()
    {
        panelScript.IconPressed(unlockItem);
    }

    /// <summary>
    /// Selecting the icon by keys previews the item just as a click does.
    /// </summary>
    public void OnSelect()
    {
        panelScript.IconPressed(unlockItem);
    }
}
