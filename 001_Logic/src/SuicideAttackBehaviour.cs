/*
 * Plays the attack sound, then makes the attacking enemy kill itself through its EnemyBehaviour,
 * ignoring every other parameter. The attacker must carry that component.
 */
using UnityEngine;

   class SuicideAttackBehaviour : AttackBehaviour
{
    public override void Awake()
    {
        base.Awake();
    }

    public override void Attack(GameObject attacker, Teams attackerTeam, Vector3 origin, Quaternion direction, float damageMultiplier, StateEffect? stateEffect)
    {
        PlaySound();
        var enemy = attacker.GetComponent<EnemyBehaviour>();
        enemy.Suicide();
    }
}
