/*
 * Spins this object about its local up axis at fireSpeed degrees per second just after each weapon
 * shot, easing linearly to idleSpeed over lerpTime (1 s).
 */
using UnityEngine;

public class WeaponRailgunSphere : MonoBehaviour
{
    public WeaponScript Weapon;

    private float fireStartTime;

    public float idleSpeed = -30;
    public float fireSpeed = 500.0f;

    private float lerpTime = 1.0f;

    private void Start()
    {
        Weapon.OnFire += Weapon_OnFire;
        fireStartTime = Time.time;
    }

    private void Weapon_OnFire()
    {
        fireStartTime = Time.time;
    }

    private void Update()
    {
        float v = Mathf.Clamp01((Time.time - fireStartTime) / lerpTime);

        // Half a second after a shot, the rate is Lerp(500, -30, 0.5) = 235 degrees per second.
        transform.localRotation *= Quaternion.AngleAxis(Mathf.Lerp(fireSpeed, idleSpeed, v) * Time.smoothDeltaTime, Vector3.up);
    }
}
