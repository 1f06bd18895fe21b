/*
 * Spawns one configured explosion above the attacker's current position. It ignores the given
 * origin and direction, and then plays the attack sound.
 */
using System;
using UnityEngine;

[AddComponentMenu("RogueFPS/Attacks/Explosion Attack")]
class ExplosionAttackBehaviour : AttackBehaviour
{
    public GameObject Explosion;
    public float CenterHeight = 1;

    Teams team;
    Vector3 position;

    public override void Awake()
    {
        base.Awake();
        // Fails fast on load, so that a missing prefab is not discovered only when the first
        // attack happens.
        if (Explosion == null)
            throw new Exception("Explosion not set");
    }

    public override void Attack(GameObject attacker, Teams team, Vector3 origin, Quaternion direction, float damageMultiplier, StateEffect? stateEffect)
    {
        this.position = attacker.transform.position;
        this.team = team;
        // CenterHeight lifts the blast center above the attacker's pivot, for example 1 unit above
        // the feet.
        StageScript.Instance.SpawnExplosion(Explosion, position + new Vector3(0, CenterHeight, 0), team, this, damageMultiplier, CheckStateEffect(stateEffect));
        PlaySound();
    }
}
