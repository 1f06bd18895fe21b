/*
 * Homing version of the circle attack. It spawns one HomingScript projectile per prefab, spread
 * across ±Arc radians either evenly or at random, optionally pitched by YAimOffset, and
 * initialises each with its final rotation. When IgnoreRotation is set, the spread is laid out
 * along world axes instead of around the attacker's aim.
 */
using System;
using UnityEngine;
using Lorrevia.Utils;
using System.Collections.Generic;
using AddComponentMenu = UnityEngine.AddComponentMenu;
using Range = UnityEngine.RangeAttribute;

[AddComponentMenu("RogueFPS/Attacks/Circle Homing Attack")]
class CircleHomingAttackBehaviour : AttackBehaviour
{
	public List<GameObject> Projectiles = new List<GameObject>();
	[UnityEngine.Range(0, Mathf.PI)]
	public float Arc = Mathf.PI;
	public float VerticalSpray;
	public bool UniformDistribution;
    public bool IgnoreRotation;
	public float YAimOffset;

    public override void Awake()
    {
        base.Awake();
        if (Projectiles.Count == 0) throw new Exception("Projectile not set");
    }

    
    public override void Attack(GameObject attacker, Teams team, Vector3 origin, Quaternion direction, float damageMultiplier, StateEffect? stateEffects)
	{
		int projectilesNumber = Projectiles.Count;
		for (int projectileIndex = 0; projectileIndex < projectilesNumber; projectileIndex++)
		{
			GameObject original = Projectiles[projectileIndex];

			float projectileAngleRad;
			if (UniformDistribution)
			{
				// Sample angle uniformly on arc
				if (projectilesNumber > 1)
				{
					// Spacing works as in the circle attack. With Arc π and five projectiles the
					// angles are -π, -π/2, 0, π/2 and π, so the two ends point the same way when
					// Arc is π.
					projectileAngleRad = -Arc + projectileIndex * (Arc * 2) / (projectilesNumber - 1);
				}
				else
				{
					projectileAngleRad = 0;
				}
			}
			else
			{
				// Sample angle random in arc
                projectileAngleRad = GameMath.Random.NextFloat(-Arc, Arc);
			}

			Vector2 spreadDir = GameMath.VectorFromAngle(projectileAngleRad);
			Quaternion spreadRotation = Quaternion.LookRotation(new Vector3(spreadDir.x, 0, spreadDir.y), Vector3.up);

            Quaternion spread = spreadRotation;
			if (YAimOffset != 0)
			{
				spread = spread * Quaternion.AngleAxis(YAimOffset, Vector3.left);
			}


            if (IgnoreRotation) {
                // With identity, spread becomes the projectile's whole rotation, and the aim
                // passed in is ignored.
                direction = Quaternion.identity;
            }

            Quaternion projectileRotation = direction * spread;

            GameObject projectileObj = UnityEngine.Object.Instantiate(original, origin, projectileRotation) as GameObject;
			HomingScript homingScript = projectileObj.GetComponent<HomingScript>();


            // HomingScript receives the same rotation the projectile was spawned with.
            homingScript.Init(attacker, team, origin, projectileRotation, this, damageMultiplier, CheckStateEffect(stateEffects));
            
        }

        PlaySound();
	}
}
