/*
 * Binds a UISlider to one player attribute chosen by Attribute: health, experience, a mana pool or
 * the amulet charge. Start hooks the matching change events and sets the initial value. For mana
 * pools it also tints the slider's foreground and thumb with the pool's mana tint. OnDestroy
 * removes the same hooks. Each update divides the value by the attribute's maximum and clamps the
 * result to 0..1, and attributes with no case here bind nothing.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UISlider))]
public class HudPlayerProgress : MonoBehaviour {

    /// <summary>
    /// Attribute choices used by the HUD label, orb and progress components. CurrentMana follows
    /// the equipped weapon, and ManaFree is the pool for the Free weapon category.
    /// </summary>
    public enum PlayerAttribute
    {
        Health,
        Experience,
        Mana1,
        Mana2,
        Mana3,
        CurrentMana,
        ManaFree,
        Amulet
    }

    UISlider slider;
    public PlayerAttribute Attribute;

    void Start()
    {
        var logic = StageScript.Instance.PlayerLogic;
        slider = GetComponent<UISlider>();
        UISprite sliderForegroundSprite = null;
        UISprite sliderThumbSprite = null;

        // Foreground and thumb are optional. Only a foreground that is a UISprite, and a thumb
        // carrying a UISprite component, get tinted.
        if (slider.foregroundWidget != null)
        {
            sliderForegroundSprite = slider.foregroundWidget as UISprite;
        }

        if (slider.thumb != null)
        {
            sliderThumbSprite = slider.thumb.gameObject.GetComponent<UISprite>();
        }

        switch (Attribute)
        {
            case PlayerAttribute.Experience:
                logic.Experience.OnValueChange += updateValue;
                updateValue(logic.Experience.Value);
                break;
            case PlayerAttribute.Health:
                logic.Health.OnValueChange += updateValue;
                updateValue(logic.Health.Value);
                break;
            case PlayerAttribute.Mana1:
                logic.Mana1.OnValueChange += updateValue;
                updateValue(logic.Mana1.Value);
                if (sliderForegroundSprite != null)
                {
                    sliderForegroundSprite.color = GameGlobals.GetManaTint(WeaponCategories.Mana1);
                }
                if (sliderThumbSprite != null)
                {
                    sliderThumbSprite.color = GameGlobals.GetManaTint(WeaponCategories.Mana1);
                }
                break;
            case PlayerAttribute.Mana2:
                logic.Mana2.OnValueChange += updateValue;
                updateValue(logic.Mana2.Value);
                if (sliderForegroundSprite != null)
                {
                    sliderForegroundSprite.color = GameGlobals.GetManaTint(WeaponCategories.Mana2);
                }
                if (sliderThumbSprite != null)
                {
                    sliderThumbSprite.color = GameGlobals.GetManaTint(WeaponCategories.Mana2);
                }
                break;
            case PlayerAttribute.Mana3:
                logic.Mana3.OnValueChange += updateValue;
                updateValue(logic.Mana3.Value);
                if (sliderForegroundSprite != null)
                {
                    sliderForegroundSprite.color = GameGlobals.GetManaTint(WeaponCategories.Mana3);
                }
                if (sliderThumbSprite != null)
                {
                    sliderThumbSprite.color = GameGlobals.GetManaTint(WeaponCategories.Mana3);
                }
                break;
            case PlayerAttribute.Amulet:
                logic.OnAmuletChargeValueChange += updateValue;
                // Charge and discharge events drive the same slider: charge goes through
                // updateValue, while discharge sets the fraction directly.
                logic.OnAmuletDischargeValueChange += OnAmuletDischargeValueChange;
                updateValue(logic.CurrentAmuletCharge);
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

        var logic = StageScript.Instance.PlayerLogic;

        switch (Attribute)
        {
            case PlayerAttribute.Experience:
                logic.Experience.OnValueChange -= updateValue;
                break;
            case PlayerAttribute.Health:
                logic.Health.OnValueChange -= updateValue;
                break;
            case PlayerAttribute.Mana1:
                logic.Mana1.OnValueChange -= updateValue;
                break;
            case PlayerAttribute.Mana2:
                logic.Mana2.OnValueChange -= updateValue;
                break;
            case PlayerAttribute.Mana3:
                logic.Mana3.OnValueChange -= updateValue;
                break;
            case PlayerAttribute.Amulet:
                logic.OnAmuletChargeValueChange -= updateValue;
                logic.OnAmuletDischargeValueChange -= OnAmuletDischargeValueChange;
                break;
        }
    }

    /// <summary>
    /// The discharge value is already a fraction, so it is only clamped.
    /// </summary>
    void OnAmuletDischargeValueChange(float value)
    {
        slider.value = Mathf.Clamp01(value);
    }

    void updateValue(int value)
    {
        int maxValue = 0;
        var logic = StageScript.Instance.PlayerLogic;

        switch (Attribute)
        {
            case PlayerAttribute.Experience:
                maxValue = logic.Experience.MaxValue;
                break;
            // With an amulet, the bar shows the charge still needed: required 10 and charge 3
            // gives 7/10 = 0.7. Without an amulet, the value is divided by 1.
            case PlayerAttribute.Amulet:
                if (logic.CurrentAmulet != null)
                {
                    maxValue = logic.CurrentAmulet.RequiredCharge;
                    value = maxValue - value;
                }
                else
                {
                    maxValue = 1;
                }
                break;
        }

        slider.value = Mathf.Clamp01((float)value / maxValue);
    }

    /// <summary>
    /// Covers health and mana; for example, health 45 of 60 gives 0.75.
    /// </summary>
    void updateValue(float value)
    {
        float maxValue = 0;
        var logic = StageScript.Instance.PlayerLogic;

        switch (Attribute)
        {
            case PlayerAttribute.Health:
                maxValue = logic.Health.MaxValue;
                break;
            case PlayerAttribute.Mana1:
                maxValue = logic.Mana1.MaxValue;
                break;
            case PlayerAttribute.Mana2:
                maxValue = logic.Mana2.MaxValue;
                break;
            case PlayerAttribute.Mana3:
                maxValue = logic.Mana3.MaxValue;
                break;
        }

        slider.value = Mathf.Clamp01(value / maxValue);
    }
}
