/*
 * Fires this object's attack when the player picks up one of the listed pickup types, with a set
 * probability. Only PickupScript pickups are considered, so other IPickupScript types never fire
 * it. An empty PickupTypes list means it never fires. Subscription happens in Start and is removed
 * again in OnDestroy.
 */
using System;
using System.Collections.Generic;
using Lorrevia.Utils;
using UnityEngine;

class ShootOnPlayerPick : MonoBehaviour
{
    [Range(0f, 1f)] public float Chance;
    public EnemyStateEffects StateEffect = EnemyStateEffects.None;
    public float EffectChance;

    private AttackBehaviour attackBehaviour;
    private PlayerMoveScript playerMoveScript;
    private PlayerLogicScript playerLogicScript;

    public List<PickupTypes> PickupTypes = new List<PickupTypes>();
    /// <summary>
    /// When true, the camera's rotation is used to aim. When false, the player transform's rotation
    /// is used.
    /// </summary>
    public bool UsePlayerYOrientation = true;
    void Awake()
    {
        attackBehaviour = GetComponent<AttackBehaviour>();

        if (attackBehaviour == null)
        {
            throw new Exception("Attack behavior not set");
        }
    }

    void Start()
    {
        playerMoveScript = StageScript.Instance.PlayerMove;
        playerLogicScript = StageScript.Instance.PlayerLogic;
        playerLogicScript.OnPickup += pls_OnPickup;
    }

    void OnDestroy()
    {
        if (playerLogicScript != null)
            playerLogicScript.OnPickup -= pls_OnPickup;
    }

    void pls_OnPickup(IPickupScript obj)
    {
        PickupScript p = obj as PickupScript;
        // Pickups of any other IPickupScript type are ignored here.
        if (p == null) return;

        // The type is checked before the dice roll, so unlisted pickups never use a random roll.
        if (PickupTypes.Contains(p.PickupType) && GameMath.Random.RollDice(Chance))
        {
            Fire();
        }
    }

    void Fire()
    {
        StateEffect stateEffect = new StateEffect(this.StateEffect, EffectChance);

        // The shot always starts at the camera position. Only the rotation depends on
        // UsePlayerYOrientation.
        attackBehaviour.Attack(playerMoveScript.hitbox, Teams.Player, Camera.main.transform.position,
            UsePlayerYOrientation ? Camera.main.transform.rotation : playerMoveScript.transform.rotation,
            playerLogicScript.DamageBoost, stateEffect);
    }
}
