/*
 * Shows the player's current amulet on the HUD. Start subscribes to the player's amulet events and
 * replays the current amulet and its charge. Each event then leads to UpdateHUD, which picks one
 * of three looks: charged (ready effect, label shown), in use (activate effect) or charging (grey
 * sprite with a percentage). Update pulses or fades the glow every frame. pAmulet caches the
 * amulet being shown; while it is null the widget is hidden.
 */
using Logic;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class HudAmuletIcon : MonoBehaviour
{
    PlayerLogicScript player;
    UIWidget widget;

    public UILabel label;
    public UISprite sprite;
    public UISprite glow;
    public UISprite slider;
    public UILabel progressLabel;

    public AudioClip UseSound;
    public AudioClip ChargedSound;

    public ParticleSystem ReadyFX;
	public ParticleSystem ActivateFX;

    bool wasCharged = false;

    Logic.PlayerAmulet pAmulet;

    void Start()
    {
        widget = GetComponent<UIWidget>();
        StageScript.Instance.PlayerLogic.OnAmuletChange += OnAmuletChange;
        StageScript.Instance.PlayerLogic.OnAmuletChargeValueChange += OnAmuletChargeValueChange;
        StageScript.Instance.PlayerLogic.OnAmuletDischargeValueChange += PlayerLogic_OnAmuletDischargeValueChange;
        StageScript.Instance.PlayerLogic.OnUseAmulet += OnUseAmulet;
        StageScript.Instance.PlayerLogic.OnDie += PlayerLogic_OnDie;

        OnAmuletChange(StageScript.Instance.PlayerLogic.CurrentAmulet);
        if (StageScript.Instance.PlayerLogic.CurrentAmulet != null)
        {
            OnAmuletChargeValueChange(StageScript.Instance.PlayerLogic.CurrentAmulet.CurrentCharge);
        }

        UpdateHUD();

        label.text = "{Amulet}";
    }

    void PlayerLogic_OnAmuletDischargeValueChange(float value)
    {
        UpdateHUD();
    }

    void PlayerLogic_OnDie()
    {
        if (ReadyFX != null)
        {
            ReadyFX.Stop();
        }

        if (ActivateFX != null)
        {
            ActivateFX.Stop();
        }
    }

    void OnDestroy()
    {
        if (StageScript.Instance == null || StageScript.Instance.PlayerLogic == null || StageScript.Instance.PlayerMove == null)
        {
            return;
        }

        StageScript.Instance.PlayerLogic.OnAmuletChargeValueChange -= OnAmuletChargeValueChange;
        StageScript.Instance.PlayerLogic.OnUseAmulet -= OnUseAmulet;
        StageScript.Instance.PlayerLogic.OnAmuletChange -= OnAmuletChange;
        StageScript.Instance.PlayerLogic.OnAmuletDischargeValueChange -= PlayerLogic_OnAmuletDischargeValueChange;
        StageScript.Instance.PlayerLogic.OnDie -= PlayerLogic_OnDie;
    }

    void OnAmuletChargeValueChange(int value)
    {

        if (pAmulet == null)
        {
            // Fills the cache when a charge event arrives before any amulet change has set it.
            pAmulet = StageScript.Instance.PlayerLogic.CurrentAmulet;
        }

        // Plays on every charge update that finds the amulet charged.
        if (pAmulet.IsCharged && ChargedSound != null)
        {
            NGUITools.PlaySound(ChargedSound);
        }

        UpdateHUD();
    }

    void OnUseAmulet(Logic.PlayerAmulet amulet)
    {
        if (UseSound != null)
        {
            NGUITools.PlaySound(UseSound);
        }

        UpdateHUD();
    }

    void OnAmuletChange(Logic.PlayerAmulet skill)
    {
        // With no amulet the whole object is deactivated, so its Update and glow stop until a new
        // amulet arrives.
        gameObject.SetActive(skill != null);

        if (skill != null)
        {
            sprite.spriteName = skill.Amulet.Id;
        }

        pAmulet = skill;

        if (skill != null)
        {
            // An amulet that arrives uncharged plays the same sound as using an amulet.
            if (!skill.IsCharged && UseSound != null)
            {
                NGUITools.PlaySound(UseSound);
            }
            OnAmuletChargeValueChange(skill.CurrentCharge);
        }
    }

    void UpdateHUD()
    {
        if (pAmulet == null)
        {
            if (ReadyFX != null)
            {
                ReadyFX.Stop();
            }
            if (ActivateFX != null)
            {
                ActivateFX.Stop();
            }
            label.alpha = 0;
            progressLabel.alpha = 0;
            widget.alpha = 0;
            return;
        }

        // The definition comes from the player's current amulet, not from the cache, and supplies
        // RequiredEnergy for the percentage.
        var amulet = StageScript.Instance.PlayerLogic.CurrentAmulet.Amulet;

        widget.alpha = 1f;

        sprite.color = Color.white;

        if (pAmulet.IsCharged)
        {
			if(ReadyFX != null)
			{
				ReadyFX.Play();
			}
			if(ActivateFX != null)
			{
				ActivateFX.Stop();
			}
            label.alpha = 1f;
            progressLabel.alpha = 0;
        }
        else if(pAmulet.State == Logic.AmuletStates.Using)
        {
			if(ReadyFX != null)
			{
				ReadyFX.Stop();
			}
			if(ActivateFX != null)
			{
				ActivateFX.Play();
			}
            label.alpha = 0f;
            progressLabel.alpha = 0;
        }
        else
        {
			if(ReadyFX != null)
			{
				ReadyFX.Stop();
			}
			if(ActivateFX != null)
			{
				ActivateFX.Stop();
			}
            label.alpha = 0;
            // The percentage is floored. For example, a charge of 37 with 50 required energy gives
            // 37/50*100 = 74, shown as "74%".
            progressLabel.text = (Mathf.FloorToInt(pAmulet.CurrentCharge / (float)amulet.RequiredEnergy * 100f)).ToString() + "%";
            progressLabel.alpha = 1;

            sprite.color = Color.gray;
        }

        // The slider is dark while charging, red while in use and transparent once charged. Other
        // states leave it unchanged. In NGUI alpha is part of a widget's color, so setting a color
        // (alpha 0.85) makes a hidden slider visible again.
        if (slider != null && pAmulet != null)
        {
            switch (pAmulet.State)
            {
                case AmuletStates.Charging:
                    if (pAmulet.IsCharged)
                    {
                        slider.alpha = 0;
                    }
                    else
                    {
                        slider.color = new Color(0f, 0f, 0f, 0.85f);
                    }
                    break;
                case AmuletStates.Using:
                    slider.color = new Color(1f, 0f, 0f, 0.85f);
                    break;
                default:
                    break;
            }
        }
    }

    void Update()
    {
        if (pAmulet == null)
        {
            glow.alpha = 0;
        }
        else
        {
            if (pAmulet.IsCharged)
            {
                // The charged glow swings between 0 and 1 at 6 radians per second, a period of
                // about 1.05 s. In use, it swings between 0.5 and 1 at 16 radians per second.
                glow.alpha = 0.5f + 0.5f * Mathf.Sin(Time.time * 6f);
            }
            else if (pAmulet.State == AmuletStates.Using)
            {
                glow.alpha = 0.75f + 0.25f * Mathf.Sin(Time.time * 16f);
            }
            else
            {
                // Otherwise the glow eases toward zero by deltaTime*8 of the gap each frame, about
                // 13% per frame at 60 fps.
                glow.alpha = Mathf.Lerp(glow.alpha, 0, Time.deltaTime * 8f);
            }
        }
    }
}
