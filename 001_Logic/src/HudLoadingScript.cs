/*
 * Spins the object around the Y axis at 100 degrees per second of game time.
 */
using UnityEngine;

class HudLoadingScript : MonoBehaviour
{
    private void Awake()
    {

    }

    private void Update()
    {
        transform.rotation = Quaternion.Euler(0, Time.time*100, 0);
    }
}
