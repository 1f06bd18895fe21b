/*
 * Lightning attack. It casts a ray up to MaxDistance against characters and level geometry and
 * explodes at the hit point. From that point it arcs to up to MaxTargets enemies or obelisks
 * within MaxRadius, and each of those explosions is scaled by DamageReduction. The targets list
 * and hitPoint are scratch state shared with CompareDistance, so hitPoint must be set before
 * sorting. Listeners get OnAttackTarget for each segment, with index 0 for the main ray, and
 * OnNotHit for each unused index up to MaxTargets. On a miss the attack explodes at the end of the
 * ray and reports every chain index as not hit.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ChainLightningRayAttack : AttackBehaviour {
    public delegate void AttackTargetHandler(int index, Vector3 source, Vector3 target, BoxCollider sourceCollider, BoxCollider targetCollider);
    public event AttackTargetHandler OnAttackTarget;
    public event Action<int> OnNotHit;

    public GameObject ExplosionPrefab;

    public float MaxDistance = 50f;
    public float MaxRadius = 15f;
    public int MaxTargets = 5;

    public

        float DamageReduction = 0.5f;

    protected int raycastLayer;
    private List<BoxCollider> targets = new List<BoxCollider>();
    private Vector3 hitPoint;

    public override void Awake() {
        // This mask covers the character and level layers, so the main ray stops at walls as well
        // as at bodies.
        raycastLayer = 1 << GameGlobals.LayerCharacter | 1 << GameGlobals.LayerLevel;
        base.Awake();
    }

    public override void Attack(GameObject attacker, Teams team, Vector3 origin, Quaternion direction, float damageMultiplier, StateEffect? stateEffect)
    {
        // reset target list
        targets.Clear();

        // do raycast
        Ray ray = new Ray(origin, direction * Vector3.forward);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, MaxDistance, raycastLayer))
        {
            BoxCollider sourceCollider = null;
            // look up targets
            if (hit.collider != null && hit.collider.GetComponent<EnemyBehaviour>() != null)
            {
                // This stays null unless the hit object has an EnemyBehaviour and its collider is
                // a BoxCollider.
                sourceCollider = hit.collider as BoxCollider;
            }

            Collider[] colliders = Physics.OverlapSphere(hit.point, MaxRadius, 1 << GameGlobals.LayerCharacter);

            foreach (var collider in colliders)
            {
                // Only box colliders are chained, because their center gives the end point of the
                // arc.
                if (!(collider is BoxCollider)) continue;

                BoxCollider boxCollider = collider as BoxCollider;

                // ignore itself
                if (hit.collider == collider) continue;

				if (collider.GetComponent<EnemyBehaviour>() == null && collider.GetComponent<ObeliskScript>() == null) continue;

                // ignore attacker
                if (collider.gameObject == attacker) continue;

                Vector3 dialtion = collider.transform.position - origin;
                float distance = dialtion.magnitude;

                // skip objects with colliders between
                Vector3 targetPosition = boxCollider.transform.TransformPoint(boxCollider.center);
                Vector3 remainingDialation = targetPosition - hit.point;
                RaycastHit checkRaycast;

                // A target is skipped when level geometry lies in between. The check starts 10% of
                // the way from the hit point and spans 90% of the gap. For a target 10 units away
                // it covers 1 to 10, which keeps the surface at the hit point out of the test.
                if (Physics.Raycast(new Ray(hit.point + remainingDialation * 0.1f, Vector3.Normalize(remainingDialation)), out checkRaycast, remainingDialation.magnitude * 0.9f, (1 << GameGlobals.LayerLevel))) continue; 

                targets.Add(boxCollider);
            }

            hitPoint = hit.point;
            // CompareDistance orders targets by descending squared distance from hitPoint, so the
            // trim keeps the farthest MaxTargets. With distances 2, 5 and 9 and MaxTargets 2, the
            // targets at 9 and 5 remain.
            targets.Sort(CompareDistance);

            if (targets.Count > MaxTargets)
            {
                targets.RemoveRange(MaxTargets, targets.Count - MaxTargets);
            }


            if (ExplosionPrefab != null) {
                StageScript.Instance.SpawnExplosion(ExplosionPrefab, hit.point, team, this, damageMultiplier, CheckStateEffect(stateEffect));
            }


            if (OnAttackTarget != null)
                OnAttackTarget(0, origin, hit.point,  null, sourceCollider);

            int index = 1;
            foreach (BoxCollider boxCollider in targets)
            {
                Vector3 targetPosition = boxCollider.transform.TransformPoint(boxCollider.center);

                // Chained explosions use damageMultiplier times DamageReduction (0.5 by default),
                // and each one rolls the state effect separately.
                StageScript.Instance.SpawnExplosion(ExplosionPrefab, targetPosition, team, this, damageMultiplier * this.DamageReduction, CheckStateEffect(stateEffect));
                
                if (OnAttackTarget != null)
                    OnAttackTarget(index++, hit.point, targetPosition, sourceCollider, boxCollider);
            }
            // With MaxTargets 5 and two targets, indices 3, 4 and 5 are reported as not hit.
            for (; index <= MaxTargets; index++)
                if (OnNotHit != null) OnNotHit(index);
        }
        else
        {
            Vector3 targetPosition = origin + direction * Vector3.forward * MaxDistance;

            if (ExplosionPrefab != null) {
                StageScript.Instance.SpawnExplosion(ExplosionPrefab, targetPosition, team, this, damageMultiplier, CheckStateEffect(stateEffect));
            }

            if (OnAttackTarget != null)
                    OnAttackTarget(0, origin, targetPosition, null, null);

            for (int index = 1; index <= MaxTargets; index++)
                    if (OnNotHit != null) OnNotHit(index);
        }


        PlaySound();

        targets.Clear();
    }

    private int CompareDistance(BoxCollider c1, BoxCollider c2) {
        float d1 = Vector3.SqrMagnitude(c1.bounds.center - hitPoint);
        float d2 = Vector3.SqrMagnitude(c2.bounds.center - hitPoint);
        return d2.CompareTo(d1);
    }
}
