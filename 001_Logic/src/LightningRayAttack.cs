/*
 * Casts a ray forward from the origin against characters and level geometry. On a hit within
 * MaxDistance, it spawns an explosion at the hit point with sound. It also reports the point to
 * OnAttackTarget subscribers. A miss does nothing and plays no sound.
 */
using UnityEngine;
using System;

[AddComponentMenu("RogueFPS/Attacks/Lightning Ray Attack")]
public class LightningRayAttack : AttackBehaviour
{
    public event Action<Vector3> OnAttackTarget;

    public float MaxDistance = 50;

    protected int raycastLayer;

    public GameObject ExplosionPrefab;

    public override void Awake()
    {
        // The mask combines two layers, so the ray can stop on either a character or a wall.
        raycastLayer = (1 << GameGlobals.LayerCharacter) | (1 << GameGlobals.LayerLevel);
        base.Awake();
    }

    public override void Attack(GameObject attacker, Teams team, Vector3 origin, Quaternion direction, float damageMultiplier, StateEffect? stateEffect)
    {
        var ray = new Ray(origin, direction * Vector3.forward);
        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo, MaxDistance,raycastLayer)) {

            // Without a prefab the hit still raises OnAttackTarget, but no sound plays.
            if (ExplosionPrefab != null) {
                StageScript.Instance.SpawnExplosion(ExplosionPrefab, hitInfo.point, team, this, damageMultiplier, CheckStateEffect(stateEffect));
                PlaySound();
            }

            if (OnAttackTarget != null)
                OnAttackTarget(hitInfo.point);
        }
    }
}
