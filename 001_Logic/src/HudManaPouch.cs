/*
 * Sizes three mana bars so each bar's height shows its pool's maximum relative to the largest
 * pool, then redraws their sliders. Awake caches each bar's child slider. Start records the first
 * bar's height as the full-size reference and hooks all three pool change events to one shared
 * handler. OnDestroy unhooks them while the stage and player still exist.
 */
using UnityEngine;
using System.Linq;

[RequireComponent(typeof(UIWidget))]
public class HudManaPouch : MonoBehaviour {
    UIWidget widget;

    public UIWidget Mana1;
    public UIWidget Mana2;
    public UIWidget Mana3;

    UISlider mana1slider;
    UISlider mana2slider;
    UISlider mana3slider;

    /// <summary>
    /// Full-size reference height, read from Mana1 in Start before any resizing, so later ratios
    /// scale from the original layout.
    /// </summary>
    int initialHeight;

    void Awake() {
        widget = GetComponent<UIWidget>();
        mana1slider = Mana1.GetComponentInChildren<UISlider>();
        mana2slider = Mana2.GetComponentInChildren<UISlider>();
        mana3slider = Mana3.GetComponentInChildren<UISlider>();
    }

    void Start () {
        this.initialHeight = this.Mana1.height;

        StageScript.Instance.PlayerLogic.Mana1.OnValueChange += OnManaChange;
        StageScript.Instance.PlayerLogic.Mana2.OnValueChange += OnManaChange;
        StageScript.Instance.PlayerLogic.Mana3.OnValueChange += OnManaChange;
    }

    void OnDestroy()
    {
        if (StageScript.Instance == null ||
            StageScript.Instance.PlayerLogic == null ||
            StageScript.Instance.PlayerMove == null)
            return;

        StageScript.Instance.PlayerLogic.Mana1.OnValueChange -= OnManaChange;
        StageScript.Instance.PlayerLogic.Mana2.OnValueChange -= OnManaChange;
        StageScript.Instance.PlayerLogic.Mana3.OnValueChange -= OnManaChange;
    }

    /// <summary>
    /// The changed value is ignored: every call recomputes all three heights from the pools'
    /// maxima, and each ratio is floored at 0.4. With maxima 100, 50 and 20 and a reference height
    /// of 200, the heights become 200, 100 and 80, because 0.2 is raised to 0.4.
    /// </summary>
    void OnManaChange(float obj)
    {
        var logic = StageScript.Instance.PlayerLogic;

        int maxMana = Mathf.Max(logic.Mana1.MaxValue, logic.Mana2.MaxValue);
        maxMana = Mathf.Max(maxMana, logic.Mana3.MaxValue);

        Mana1.height = Mathf.CeilToInt(Mathf.Max(0.4f, (float)logic.Mana1.MaxValue / maxMana) * this.initialHeight);
        Mana2.height = Mathf.CeilToInt(Mathf.Max(0.4f, (float)logic.Mana2.MaxValue / maxMana) * this.initialHeight);
        Mana3.height = Mathf.CeilToInt(Mathf.Max(0.4f, (float)logic.Mana3.MaxValue / maxMana) * this.initialHeight);

        // Sliders are forced to redraw so their fill matches the new bar heights.
        mana1slider.ForceUpdate();
        mana2slider.ForceUpdate();
        mana3slider.ForceUpdate();
    }
}
