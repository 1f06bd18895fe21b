/*
 * Shows one player attribute, chosen by Attribute, as formatted text, with an optional maximum
 * label and a tint for the icon and the text. Start finds the value label if it is unassigned,
 * hooks the matching change events, writes the current value and maximum, and applies the tint.
 * OnDestroy removes the same hooks. For CurrentMana it follows weapon changes as well as every
 * mana pool, so the text shows the pool of the equipped weapon's category.
 */
using UnityEngine;
using Lorrevia.Utils;

public class HudPlayerLabel : MonoBehaviour
{
    /// <summary>
    /// Optional; when left empty, Start looks for a child named "Value".
    /// </summary>
    public UILabel valueLabel;
    public UILabel maxValueLabel;
    public UISprite icon;
    public bool ColorizeText;
    public HudPlayerProgress.PlayerAttribute Attribute;

    void Start()
    {
        if (this.valueLabel == null)
        {
            var valueTransform = this.transform.Find("Value");
            if (valueTransform != null)
            {
                var valueObject = valueTransform.gameObject;
                if (valueObject != null)
                    this.valueLabel = valueObject.GetComponent<UILabel>();
            }
        }

        PlayerLogicScript logic = StageScript.Instance.PlayerLogic;
        PlayerMoveScript move = StageScript.Instance.PlayerMove;
        // Black means no tint. Experience and CurrentMana keep it, so they skip the coloring
        // below.
        var tint = Color.black;

        switch (Attribute)
        {
            case HudPlayerProgress.PlayerAttribute.Experience:
                logic.Experience.OnValueChange += updateValue;
                updateValue(logic.Experience.Value);
                // The maximum is written once here; the change events do not refresh it.
                if (maxValueLabel != null)
                {
                    maxValueLabel.text = GameMath.IntToString(logic.Experience.MaxValue);
                }
                break;
            case HudPlayerProgress.PlayerAttribute.Health:
                logic.Health.OnValueChange += updateValueCeilFloat;
                updateValueCeilFloat(logic.Health.Value);
                if (maxValueLabel != null)
                {
                    maxValueLabel.text = GameMath.IntToString(logic.Health.MaxValue);
                }
                tint = Color.red;
                break;
            case HudPlayerProgress.PlayerAttribute.Mana1:
                logic.Mana1.OnValueChange += updateValueCeilFloat;
                updateValue(logic.Mana1.Value);
                if (maxValueLabel != null)
                {
                    maxValueLabel.text = GameMath.IntToString(logic.Mana1.MaxValue);
                }
                tint = GameGlobals.GetManaTint(WeaponCategories.Mana1);
                break;
            case HudPlayerProgress.PlayerAttribute.Mana2:
                logic.Mana2.OnValueChange += updateValueCeilFloat;
                updateValue(logic.Mana2.Value);
                if (maxValueLabel != null)
                {
                    maxValueLabel.text = GameMath.IntToString(logic.Mana2.MaxValue);
                }
                tint = GameGlobals.GetManaTint(WeaponCategories.Mana2);
                break;
            case HudPlayerProgress.PlayerAttribute.Mana3:
                logic.Mana3.OnValueChange += updateValueCeilFloat;
                updateValue(logic.Mana3.Value);
                if (maxValueLabel != null)
                {
                    maxValueLabel.text = GameMath.IntToString(logic.Mana3.MaxValue);
                }
                tint = GameGlobals.GetManaTint(WeaponCategories.Mana3);
                break;
            case HudPlayerProgress.PlayerAttribute.ManaFree:
                // ManaFree's value and maximum are written once here, with no change event hooked.
                updateValue(logic.ManaFree.Value);
                if (maxValueLabel != null)
                {
                    maxValueLabel.text = GameMath.IntToString(logic.ManaFree.MaxValue);
                }
                tint = GameGlobals.GetManaTint(WeaponCategories.Free);
                break;
            // Listens to every pool; each event rounds up and shows the current weapon's pool.
            case HudPlayerProgress.PlayerAttribute.CurrentMana:
                move.OnChangeWeapon += OnChangeWeapon;
                logic.ManaFree.OnValueChange += updateCurrentManaCeil;
                logic.Mana1.OnValueChange += updateCurrentManaCeil;
                logic.Mana2.OnValueChange += updateCurrentManaCeil;
                logic.Mana3.OnValueChange += updateCurrentManaCeil;
                // Called once so the current weapon's color and value show before any event fires.
                this.OnChangeWeapon(move.CurrentWeapon, true);
                break;
        }

        if (tint != Color.black)
        {
            if (this.icon != null)
            {
                this.icon.color = tint;
            }

            if (this.ColorizeText)
            {
                // Lightens each channel by 0.2; for example, red (1, 0, 0) becomes (1.2, 0.2,
                // 0.2).
                tint = tint + new Color(0.2f, 0.2f, 0.2f);
                if (valueLabel != null)
                {
                    valueLabel.color = tint;
                }
                if (maxValueLabel != null)
                {
                    maxValueLabel.color = tint;
                }
            }
        }
    }

    void OnDestroy()
    {
        // Returns early when the stage or player is gone, since there are no events left to
        // unhook.
        if (StageScript.Instance == null ||
            StageScript.Instance.PlayerLogic == null ||
            StageScript.Instance.PlayerMove == null)
            return;

        PlayerLogicScript logic = StageScript.Instance.PlayerLogic;
        PlayerMoveScript move = StageScript.Instance.PlayerMove;

        // ManaFree has no case here because Start hooks nothing for it.
        switch (Attribute)
        {
            case HudPlayerProgress.PlayerAttribute.Experience:
                logic.Experience.OnValueChange -= updateValue;
                break;
            case HudPlayerProgress.PlayerAttribute.Health:
                logic.Health.OnValueChange -= updateValueCeilFloat;
                break;
            case HudPlayerProgress.PlayerAttribute.Mana1:
                logic.Mana1.OnValueChange -= updateValueCeilFloat;
                break;
            case HudPlayerProgress.PlayerAttribute.Mana2:
                logic.Mana2.OnValueChange -= updateValueCeilFloat;
                break;
            case HudPlayerProgress.PlayerAttribute.Mana3:
                logic.Mana3.OnValueChange -= updateValueCeilFloat;
                break;
            case HudPlayerProgress.PlayerAttribute.CurrentMana:
                move.OnChangeWeapon -= OnChangeWeapon;
                logic.ManaFree.OnValueChange -= updateCurrentManaCeil;
                logic.Mana1.OnValueChange -= updateCurrentManaCeil;
                logic.Mana2.OnValueChange -= updateCurrentManaCeil;
                logic.Mana3.OnValueChange -= updateCurrentManaCeil;
                break;
        }
    }

    /// <summary>
    /// Colors the value label by the weapon's mana category, using fixed colors here rather than
    /// GetManaTint and lightening each channel by 0.1, then shows that category's pool. The changed
    /// flag is not read.
    /// </summary>
    void OnChangeWeapon(WeaponScript weapon, bool changed)
    {
        Color color1 = Color.white;
        PlayerLogicScript logic = StageScript.Instance.PlayerLogic;
        switch (weapon.weaponCategory)
        {
            case WeaponCategories.Free:
                color1 = new Color(0.7f, 0, 1);
                updateValue(logic.ManaFree.Value);
                break;
            case WeaponCategories.Mana1:
                color1 = Color.cyan;
                updateValue(logic.Mana1.Value);
                break;
            case WeaponCategories.Mana2:
                color1 = Color.green;
                updateValue(logic.Mana2.Value);
                break;
            case WeaponCategories.Mana3:
                color1 = new Color(1, 0.5f, 0);
                updateValue(logic.Mana3.Value);
                break;
        }

        valueLabel.color = color1 + new Color(0.1f, 0.1f, 0.1f);
    }

    void updateValue(int value)
    {
        if (valueLabel != null)
        {
            valueLabel.text = GameMath.IntToString(value, "#,0");
        }
    }

    void updateValueCeilFloat(float value)
    {
        if (valueLabel != null)
        {
            // Health and mana arrive as floats and are rounded up, so 12.1 shows as 13.
            valueLabel.text = GameMath.IntToString(Mathf.CeilToInt(value), "#,0");
        }
    }

    private void updateCurrentManaCeil(float value)
    {
        // The incoming value is discarded and the equipped weapon's category picks the pool to
        // read, so a change to any pool rewrites the text with the current weapon's pool.
        updateValueCeilFloat(StageScript.Instance.PlayerLogic.GetMana(StageScript.Instance.PlayerMove.CurrentWeapon.weaponCategory).Value);
    }

    /// <summary>
    /// Writes the value without rounding, through GameMath.FloatToString.
    /// </summary>
    void updateValue(float value)
    {
        if (valueLabel != null)
        {
            valueLabel.text = GameMath.FloatToString(value);
        }
    }
}
