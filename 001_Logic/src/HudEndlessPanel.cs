/*
 * Lists the endless-mode boosts that are above their base value. Outside endless mode, or when no
 * boost is above 1, the whole widget is deactivated. Otherwise each boost that is present adds one
 * coloured line to infoLabel, in the fixed order damage, health, speed, champions. CheckAdded
 * shares the added flag between the blocks to put line breaks between entries.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class HudEndlessPanel : MonoBehaviour
{
    public UILabel infoLabel;

    private void Start()
    {
        var widget = GetComponent<UIWidget>();
        // Deactivated outside endless mode, so none of the boost reading below runs.
        if (!StageScript.Instance.IsEndless)
        {
            widget.gameObject.SetActive(false);
        }
        else
        {
            infoLabel.text = string.Empty;
            bool added = false;
            // The boosts are multipliers, so only values above 1 count as a bonus and 1 means no
            // change.
            var damageExists = StageScript.Instance.DamageBoost > 1;
            var healthExists = StageScript.Instance.HealthBoost > 1;
            var speedExists = StageScript.Instance.SpeedBoost > 1;
            var championExists = StageScript.Instance.ChampionChanceBoost > 1;
            if (!damageExists && !healthExists && !speedExists && !championExists)
            {
                widget.gameObject.SetActive(false);
            }
            else
            {
                if (damageExists)
                {
                    CheckAdded(ref added, infoLabel);
                    // The [RRGGBB] and [-] tags are NGUI colour markup, and [-] restores the
                    // previous colour.
                    infoLabel.text += "[FF22FF]" + Localization.Get("Damage") + " +" +
                                      GetPercent(StageScript.Instance.DamageBoost) + "[-]";
                }
                if (healthExists)
                {
                    CheckAdded(ref added, infoLabel);
                    infoLabel.text += "[FF2222]" + Localization.Get("Health") + " +" +
                                      GetPercent(StageScript.Instance.HealthBoost) + "[-]";
                }
                if (speedExists)
                {
                    CheckAdded(ref added, infoLabel);
                    infoLabel.text += "[22FF22]" + Localization.Get("Speed") + " +" +
                                      GetPercent(StageScript.Instance.SpeedBoost) + "[-]";
                }
                if (championExists)
                {
                    CheckAdded(ref added, infoLabel);
                    infoLabel.text += "[22FFFF]" + Localization.Get("Champions") + " +" +
                                      GetPercent(StageScript.Instance.ChampionChanceBoost) + "[-]";
                }
            }
        }
    }

    private string GetPercent(float number)
    {
        // Turns a multiplier into the bonus percentage, for example 1.25 becomes "25%" and 1.004
        // rounds to "0%".
        return Mathf.RoundToInt((number - 1)*100) + "%";
    }

    /// <summary>
    /// The first call only sets the flag, and each later call adds a newline first, so no line
    /// starts or ends blank.
    /// </summary>
    private void CheckAdded(ref bool added, UILabel label)
    {
        if (!added)
            added = true;
        else
            label.text += "\n";
    }
}
