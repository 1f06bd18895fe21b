/*
 * Fires this object's attack from the camera whenever the player is hurt, with a set probability.
 * It requires an AttackBehaviour on the same object and subscribes to the player's hurt event in
 * Start. Each shot carries an optional enemy state effect.
 */
using System;
using Lorrevia.Utils;
using UnityEngine;

class ShootOnPlayerHurt : MonoBehaviour
{
    /// <summary>
    /// The probability of firing on each hurt event, from 0 to 1.
    /// </summary>
    [Range(0f, 1f)] public float Chance;
    public EnemyStateEffects StateEffect = EnemyStateEffects.None;
    public float EffectChance;

    private AttackBehaviour attackBehaviour;
    private PlayerMoveScript playerMoveScript;
    private PlayerLogicScript playerLogicScript;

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
        // The handler is removed again in OnDestroy.
        playerLogicScript.OnHurt += playerLogicScript_OnHurt;
    }

    void OnDestroy()
    {
        // The null check covers an object destroyed before Start ran.
        if (playerLogicScript != null)
            playerLogicScript.OnHurt -= playerLogicScript_OnHurt;
    }

    void playerLogicScript_OnHurt(DamageStruct obj)
    {
        if (GameMath.Random.RollDice(Chance))
        {
            Fire();
        }
    }

    void Fire()
    {
        StateEffect stateEffect = new StateEffect(this.StateEffect, EffectChance);

        // The attack uses the player's hitbox, the Player team and the player's current damage
        // boost, and is aimed from the camera's position and rotation.
        attackBehaviour.Attack(playerMoveScript.hitbox, Teams.Player, Camera.main.transform.position,
            Camera.main.transform.rotation, playerLogicScript.DamageBoost, stateEffect);
    }

}
