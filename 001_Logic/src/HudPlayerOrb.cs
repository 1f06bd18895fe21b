/*
 * Shows one player attribute as a fill sprite plus a value label, both found by child name in
 * Start. Start hooks the matching change events and draws the current value, and OnDestroy removes
 * the same hooks. For CurrentMana, weapon changes and every pool's changes lead to the equipped
 * weapon's pool being drawn, and weapon changes also recolor the sprite and label. Each update
 * divides the value by a maximum chosen from Attribute, clamps the fill to 0..1 and writes the
 * value as a whole number.
 */
using UnityEngine;
using Lorrevia.Utils;

public class HudPlayerOrb : MonoBehaviour
{
    UILabel valueLabel;
    /// <summary>
    /// A UISprite whose fillAmount shows the ratio, looked up from the child named "Slider".
    /// </summary>
    UISprite slider;
    public HudPlayerProgress.PlayerAttribute Attribute;

    void Start()
    {
        // Children named "Value" and "Slider" supply the label and the fill sprite.
        var valueTransform = this.transform.Find("Value");
        if (valueTransform != null)
        {
            var valueObject = valueTransform.gameObject;
            if (valueObject != null)
                this.valueLabel = valueObject.GetComponent<UILabel>();
        }

        var sliderTransform = this.transform.Find("Slider");
        if (sliderTransform != null)
        {
            var sliderObject = sliderTransform.gameObject;
            if (sliderObject != null)
                this.slider = sliderObject.GetComponent<UISprite>();
        }

        PlayerLogicScript logic = StageScript.Instance.PlayerLogic;
        PlayerMoveScript move = StageScript.Instance.PlayerMove;

        switch (Attribute)
        {
            case HudPlayerProgress.PlayerAttribute.Experience:
                logic.Experience.OnValueChange += updateValue;
                updateValue(logic.Experience.Value);
                break;
            case HudPlayerProgress.PlayerAttribute.Health:
                logic.Health.OnValueChange += updateValue;
                updateValue(logic.Health.Value);
                break;
            case HudPlayerProgress.PlayerAttribute.Mana1:
                logic.Mana1.OnValueChange += updateValue;
                updateValue(logic.Mana1.Value);
                break;
            case HudPlayerProgress.PlayerAttribute.Mana2:
                logic.Mana2.OnValueChange += updateValue;
                updateValue(logic.Mana2.Value);
                break;
            case HudPlayerProgress.PlayerAttribute.Mana3:
                logic.Mana3.OnValueChange += updateValue;
                updateValue(logic.Mana3.Value);
                break;
            case HudPlayerProgress.PlayerAttribute.CurrentMana:
                move.OnChangeWeapon += OnChangeWeapon;
                logic.ManaFree.OnValueChange += updateValue;
                logic.Mana1.OnValueChange += updateValue;
                logic.Mana2.OnValueChange += updateValue;
                logic.Mana3.OnValueChange += updateValue;
                // Called once so the tint and value are right before any event fires.
                OnChangeWeapon(move.CurrentWeapon, true);
                break;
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

        // Mirrors the switch in Start so each handler added there is removed.
        switch (Attribute)
        {
            case HudPlayerProgress.PlayerAttribute.Experience:
                logic.Experience.OnValueChange -= updateValue;
                break;
            case HudPlayerProgress.PlayerAttribute.Health:
                logic.Health.OnValueChange -= updateValue;
                break;
            case HudPlayerProgress.PlayerAttribute.Mana1:
                logic.Mana1.OnValueChange -= updateValue;
                break;
            case HudPlayerProgress.PlayerAttribute.Mana2:
                logic.Mana2.OnValueChange -= updateValue;
                break;
            case HudPlayerProgress.PlayerAttribute.Mana3:
                logic.Mana3.OnValueChange -= updateValue;
                break;
            case HudPlayerProgress.PlayerAttribute.CurrentMana:
                move.OnChangeWeapon -= OnChangeWeapon;
                logic.ManaFree.OnValueChange -= updateValue;
                logic.Mana1.OnValueChange -= updateValue;
                logic.Mana2.OnValueChange -= updateValue;
                logic.Mana3.OnValueChange -= updateValue;
                break;
        }
    }

    void OnChangeWeapon(WeaponScript weapon, bool changed)
    {
        PlayerLogicScript logic = StageScript.Instance.PlayerLogic;

        // The sprite takes the category's mana tint, and the label below takes the same color
        // lightened by 0.2 per channel.
        this.slider.color = GameGlobals.GetManaTint(weapon.weaponCategory);

        switch (weapon.weaponCategory)
        {
            case WeaponCategories.Free:
                updateValue(logic.ManaFree.Value);
                break;
            case WeaponCategories.Mana1:
                updateValue(logic.Mana1.Value);
                break;
            case WeaponCategories.Mana2:
                updateValue(logic.Mana2.Value);
                break;
            case WeaponCategories.Mana3:
                updateValue(logic.Mana3.Value);
                break;
        }

        valueLabel.color = this.slider.color + new Color(0.2f, 0.2f, 0.2f);
    }

    /// <summary>
    /// Picks the maximum for Experience or Health and fills by value over maximum; for example, 30
    /// of 120 experience fills 0.25.
    /// </summary>
    void updateValue(int value)
    {

        int maxValue = 0;
        PlayerLogicScript logic = StageScript.Instance.PlayerLogic;
        PlayerMoveScript move = StageScript.Instance.PlayerMove;

        switch (Attribute)
        {
            case HudPlayerProgress.PlayerAttribute.Experience:
                maxValue = logic.Experience.MaxValue;
                break;
            case HudPlayerProgress.PlayerAttribute.Health:
                maxValue = logic.Health.MaxValue;
                break;
        }

        slider.fillAmount = Mathf.Clamp01((float)value / maxValue);
        if (valueLabel != null)
        {
            valueLabel.text = GameMath.IntToString(value);
        }
    }

    /// <summary>
    /// For CurrentMana the incoming value is replaced with the equipped weapon's pool, so the fill
    /// follows the current weapon whichever pool raised the event.
    /// </summary>
    void updateValue(float value)
    {
        int maxValue = 0;
        PlayerLogicScript logic = StageScript.Instance.PlayerLogic;
        PlayerMoveScript move = StageScript.Instance.PlayerMove;

        switch (Attribute)
        {
            case HudPlayerProgress.PlayerAttribute.Health:
                maxValue = logic.Health.MaxValue;
                break;
            case HudPlayerProgress.PlayerAttribute.Mana1:
                maxValue = logic.Mana1.MaxValue;
                break;
            case HudPlayerProgress.PlayerAttribute.Mana2:
                maxValue = logic.Mana2.MaxValue;
                break;
            case HudPlayerProgress.PlayerAttribute.Mana3:
                maxValue = logic.Mana3.MaxValue;
                break;
            case HudPlayerProgress.PlayerAttribute.CurrentMana:
                switch (move.CurrentWeapon.weaponCategory)
                {
                    case WeaponCategories.Free:
                        value = logic.ManaFree.Value;
                        maxValue = logic.ManaFree.MaxValue;
                        break;
                    case WeaponCategories.Mana1:
                        value = logic.Mana1.Value;
                        maxValue = logic.Mana1.MaxValue;
                        break;
                    case WeaponCategories.Mana2:
                        value = logic.Mana2.Value;
                        maxValue = logic.Mana2.MaxValue;
                        break;
                    case WeaponCategories.Mana3:
                        value = logic.Mana3.Value;
                        maxValue = logic.Mana3.MaxValue;
                        break;
                }
                break;
        }

        // For example, Mana2 at 37.5 of 50 fills 0.75, and the label shows 38 after rounding up.
        slider.fillAmount = Mathf.Clamp01((float)value / maxValue);
        if (valueLabel != null)
        {
            valueLabel.text = GameMath.IntToString(Mathf.CeilToInt(value));
        }
    }
}
