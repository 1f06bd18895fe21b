/*
 * Instantiates the shockwave prefab just above the attacker's feet and hands it the team,
 * multiplier and state effect. It then optionally spawns an explosion at this component's own
 * position, fixed to the Enemy team and with no state effect.
 */
using UnityEngine;
using System;

[AddComponentMenu("RogueFPS/Attacks/Shockwave Attack")]
class ShockwaveAttackBehaviour : AttackBehaviour
{
    public GameObject Shockwave;
    public GameObject Explosion;

    public override void Awake()
    {
        base.Awake();
        if (Shockwave == null)
            throw new Exception("Shockwave not set");
    }

    public override void Attack(GameObject attacker, Teams team, Vector3 origin, Quaternion direction, float damageMultiplier, StateEffect? stateEffect)
    {
        // The 0.05 lift keeps the wave from spawning inside the floor surface.
        GameObject wave = (GameObject)Instantiate(Shockwave, attacker.transform.position + new Vector3(0, 0.05f, 0), Quaternion.identity);
        wave.GetComponent<ShockwaveScript>().Init(attacker, team, this, damageMultiplier, CheckStateEffect(stateEffect));
        PlaySound();

        if (Explosion != null)
        {
            StageScript.Instance.SpawnExplosion(Explosion, transform.position, Teams.Enemy, this, damageMultiplier, EnemyStateEffects.None);
        }
    }
}
