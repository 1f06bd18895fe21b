/*
 * Fires like the base projectile attack but drives HomingScript instead of ProjectileScript. Spray
 * only sets each missile's spawn rotation. Init receives the undispersed aim direction, so homing
 * logic gets the common direction while the visible launch angles fan out.
 */
using UnityEngine;

[AddComponentMenu("RogueFPS/Attacks/Homing Projectile Attack")]
class HomingProjectileAttackBehaviour : ProjectileAttackBehaviour
{
    public override void Attack(GameObject attacker, Teams team, Vector3 origin, Quaternion direction, float damageMultiplier, StateEffect? stateEffect)
    {
        var count = Projectiles.Count;

        // Aim correction runs once before the loop, so every missile shares the same base
        // direction.
        CheckAim(team, origin, ref direction);

        for (int i = 0; i < count; i++)
        {
            var proj = Projectiles[i];

            Vector2 disp = GetDispersion(i, count);
            Vector2 scaled = Vector2.Scale(disp, new Vector2(HorizontalSpray, VerticalSpray));
            Quaternion rot = Quaternion.LookRotation(new Vector3(scaled.x, scaled.y, 1f), Vector3.up);
            Quaternion newDir = direction * rot;

            Vector3 pos = origin;
            var projectile = Instantiate(proj, pos, newDir) as GameObject;
            projectile.GetComponent<HomingScript>().Init(attacker, team, pos, direction, this, damageMultiplier, CheckStateEffect(stateEffect));
        }
        PlaySound();
    }
}
