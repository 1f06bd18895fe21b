/*
 * Fades a set of HUD widgets out after a stretch with no activity. Start subscribes to fight start
 * and to the player's amulet, hurt, pickup and weapon events. Each of these calls Reset, which
 * restores full alpha and cancels any pending fade; unless the player is in combat or auto-hide is
 * off in config, it then starts Hide. Hide waits six seconds and lowers alpha to zero over a
 * quarter second. The combat flag is set when a room fight starts and cleared when that wave
 * reports clear.
 */
using System.Collections;
using UnityEngine;
using Logic;

public class HudAutoHideWidgets : MonoBehaviour
{
    const float HideAfterTime = 6f;
    const float LerpTime = .25f;
    public UIWidget[] Widgets;

    bool combat;
    bool forceDisable;

    void Start()
    {
        if (StageScript.HasInstance)
        {
            StageScript.Instance.OnStartRoomFight += Instance_OnStartRoomFight;
            StageScript.Instance.PlayerLogic.OnAmuletChange += PlayerLogic_OnAmuletChange;
            StageScript.Instance.PlayerLogic.OnHurt += PlayerLogic_OnHurt;
            StageScript.Instance.PlayerLogic.OnPeriodicHurt += PlayerLogic_OnPeriodicHurt;
            StageScript.Instance.PlayerLogic.OnPickup += PlayerLogic_OnPickup;
            StageScript.Instance.PlayerLogic.OnUseAmulet += PlayerLogic_OnUseAmulet;
            StageScript.Instance.PlayerMove.OnChangeWeapon += PlayerMove_OnChangeWeapon;
            StageScript.Instance.PlayerMove.OnWeaponFired += PlayerMove_OnWeaponFired;
        }
        Reset();
    }

    void OnDestroy()
    {
        if (StageScript.HasInstance)
        {
            StageScript.Instance.OnStartRoomFight -= Instance_OnStartRoomFight;
            StageScript.Instance.PlayerLogic.OnAmuletChange -= PlayerLogic_OnAmuletChange;
            StageScript.Instance.PlayerLogic.OnHurt -= PlayerLogic_OnHurt;
            StageScript.Instance.PlayerLogic.OnPeriodicHurt -= PlayerLogic_OnPeriodicHurt;
            StageScript.Instance.PlayerLogic.OnPickup -= PlayerLogic_OnPickup;
            StageScript.Instance.PlayerLogic.OnUseAmulet -= PlayerLogic_OnUseAmulet;
            StageScript.Instance.PlayerMove.OnChangeWeapon -= PlayerMove_OnChangeWeapon;
            StageScript.Instance.PlayerMove.OnWeaponFired -= PlayerMove_OnWeaponFired;
        }
    }

    void PlayerMove_OnWeaponFired(WeaponScript obj)
    {
        Reset();
    }

    void PlayerMove_OnChangeWeapon(WeaponScript arg1, bool arg2)
    {
        Reset();
    }

    void PlayerLogic_OnUseAmulet(PlayerAmulet obj)
    {
        Reset();
    }
    
    void PlayerLogic_OnPickup(IPickupScript obj)
    {
        Reset();
    }

    void PlayerLogic_OnPeriodicHurt(float obj)
    {
        Reset();
    }

    void PlayerLogic_OnHurt(DamageStruct obj)
    {
        Reset();
    }

    void PlayerLogic_OnAmuletChange(PlayerAmulet obj)
    {
        Reset();
    }

    void Instance_OnStartRoomFight(RoomScript room, FightScript wave)
    {
        // The clear handler unsubscribes itself. Clearing combat does not call Reset, so the
        // widgets stay visible until the next event starts a fade.
        wave.OnClear += wave_OnClear;
        combat = true;
        Reset();
    }

    void wave_OnClear(FightScript wave)
    {
        wave.OnClear -= wave_OnClear;
        combat = false;
    }


    void OnEnable()
    {
        // The setting is re-read on every enable, so a change takes effect the next time the
        // object is enabled.
        forceDisable = !Config.GameConfig.GameConfigSection.AutoHideHUD;
        Reset();
    }

    void setAlpha(float alpha)
    {
        foreach (var w in Widgets)
        {
            w.alpha = Mathf.Clamp01(alpha);
        }
    }

    void Reset()
    {
        setAlpha(1f);
        // Cancelling any running Hide means the six-second wait starts over after each event.
        StopAllCoroutines();
        if (combat || forceDisable) return;

        // Unity cannot start a coroutine on an inactive object, hence this check.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(Hide());
        }
    }

    IEnumerator Hide()
    {

        yield return new WaitForSeconds(HideAfterTime);

        float delta = 0f;
        while (delta < LerpTime)
        {
            delta += Time.deltaTime;

            // Halfway through the quarter second the alpha is 0.5. The last step can go below
            // zero, which setAlpha clamps.
            setAlpha(1f - delta / LerpTime);

            yield return new WaitForEndOfFrame();
        }
    }
}
