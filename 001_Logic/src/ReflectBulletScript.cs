/*
 * Bullet that bounces off the level layer. On such a hit it finds the surface normal with a short
 * ray and mirrors both velocity parts, scaled by ReboundFactor, optionally exploding at each
 * bounce; other colliders go to BulletScript.
 */
using UnityEngine;


internal class ReflectBulletScript : BulletScript
{
    public bool ExplodeOnRebound;


    public float ReboundFactor = 1.0f;


    protected override bool TriggerEnter(Collider obj, Vector3 position)
    {
        if (obj.gameObject.layer == GameGlobals.LayerLevel)
        {
            RaycastHit hit;

            var direction = (currentSpeed + gravitySpeed).normalized;

            // The ray starts one unit behind the contact point and reaches 2 units, so it spans
            // that point. Level hits return true even when the ray misses.
            if (obj.Raycast(new Ray(position - direction, direction), out hit, 2f))
            {
                currentSpeed = Vector3.Reflect(currentSpeed, hit.normal) * ReboundFactor;
                gravitySpeed = Vector3.Reflect(gravitySpeed, hit.normal) * ReboundFactor;

                if (ExplodeOnRebound)
                {
                    Explode(hit.point);

                    exploded = false;
                }

                return true;
            }
            else
            {
                return true;
            }
        }

        return base.TriggerEnter(obj, position);
    }
}
