/*
 * Spawns one projectile per entry in Projectiles and turns each one horizontally within ±Arc
 * radians of the given direction, optionally pitching it by YAimOffset. The sound plays once after
 * all are spawned. The angles are either evenly spaced across the arc or drawn at random for each
 * projectile.
 */
using System;
using UnityEngine;
using Lorrevia.Utils;
using System.Collections.Generic;
using AddComponentMenu = UnityEngine.AddComponentMenu;
using Range = UnityEngine.RangeAttribute;

[AddComponentMenu("RogueFPS/Attacks/Circle Attack")]
class CircleAttackBehaviour : AttackBehaviour
{
	public List<GameObject> Projectiles = new List<GameObject>();
	[UnityEngine.Range(0, Mathf.PI)]
	public float Arc = Mathf.PI;
	public float VerticalSpray;
	public bool UniformDistribution;
	public float YAimOffset;

    public override void Awake()
    {
        base.Awake();
        // An empty list would make Attack spawn nothing, so Awake throws instead.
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
					// Angles are evenly spaced from -Arc to +Arc inclusive. With Arc π/2 and three
					// projectiles this gives -π/2, 0 and π/2. A single projectile goes at 0, which
					// avoids dividing by zero.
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

			if (YAimOffset != 0)
			{
				// AngleAxis takes degrees, while Arc is in radians.
				spreadRotation = spreadRotation * Quaternion.AngleAxis(YAimOffset, Vector3.left);
			}

			Quaternion projectileRotation = direction * spreadRotation;
			
			GameObject projectileObj = UnityEngine.Object.Instantiate(original, origin, projectileRotation) as GameObject;
			ProjectileScript projectileScript = projectileObj.GetComponent<ProjectileScript>();

            projectileScript.Init(attacker, team, origin, this, damageMultiplier, CheckStateEffect(stateEffects));
            
        }

        PlaySound();
	}
}
