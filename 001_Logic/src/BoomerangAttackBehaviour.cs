/*
 * Throws one boomerang per entry in Projectiles, spread by the inherited dispersion and spray
 * settings, and then plays the attack sound once.
 */
using System;
using UnityEngine;
using AddComponentMenu = UnityEngine.AddComponentMenu;
using Range = UnityEngine.RangeAttribute;

[AddComponentMenu("RogueFPS/Attacks/Boomerang Attack")]
class BoomerangAttackBehaviour : ProjectileAttackBehaviour
{
    public override void Attack(GameObject attacker, Teams team, Vector3 origin, Quaternion direction, float damageMultiplier, StateEffect? stateEffect)
    {
        int projectileCount = this.Projectiles.Count;
        // CheckAim takes direction by ref and may replace it before any projectile is spawned.
        this.CheckAim(team, origin, ref direction);
        for (int i = 0; i < projectileCount; i++)
        {
            GameObject original = this.Projectiles[i];
            Vector2 centeredDispersion = this.GetDispersion(i, projectileCount);
            Vector2 dispersion = Vector2.Scale(centeredDispersion, new Vector2(this.HorizontalSpray, this.VerticalSpray));
            Quaternion spray = Quaternion.LookRotation(new Vector3(dispersion.x, dispersion.y, 1f), Vector3.up);
            Quaternion directionWithSpray = direction * spray;
            Vector3 projectileOrigin = origin;
            GameObject projectileObject = UnityEngine.Object.Instantiate(original, projectileOrigin, directionWithSpray) as GameObject;
            // Boomerangs alternate sides one unit along world x. Index 0 gets origin - (1,0,0),
            // index 1 gets origin + (1,0,0), and so on.
            Vector3 boomerangOrigin = projectileOrigin + Vector3.right * ((i % 2 == 0) ? -1 : 1);
            // The return heading mirrors the horizontal spread, so a boomerang thrown with
            // dispersion x = 0.2 gets a direction built from x = -0.2.
            Quaternion boomerangDirection = direction * Quaternion.LookRotation(new Vector3(-dispersion.x, dispersion.y, 1f), Vector3.up);

            BoomerangScript boomerangScript = projectileObject.GetComponent<BoomerangScript>();
            boomerangScript.Init(attacker, team, projectileOrigin, boomerangDirection, boomerangOrigin, this, damageMultiplier, CheckStateEffect(stateEffect));
        }

        PlaySound();
    }
}
