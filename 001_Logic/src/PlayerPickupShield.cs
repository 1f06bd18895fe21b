/*
 * Gives the player temporary invulnerability for Duration seconds after picking up any type listed
 * in PickupTypes. It subscribes to the player's pickup event in Start and unsubscribes on destroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class PlayerPickupShield : MonoBehaviour
{
    private PlayerLogicScript playerLogicScript;

    public List<PickupTypes> PickupTypes = new List<PickupTypes>();

    public float Duration = 1f;

    // Use this for initialization
    void Start ()
    {
        playerLogicScript = StageScript.Instance.PlayerLogic;
        playerLogicScript.OnPickup += pls_OnPickup;
    }

    void OnDestroy()
    {
        if (playerLogicScript != null)
            playerLogicScript.OnPickup -= pls_OnPickup;
    }

    void pls_OnPickup(IPickupScript obj)
    {
        PickupScript ps = obj as PickupScript;
        // Pickups that are not PickupScript instances are ignored.
        if (ps == null) return;

        if (PickupTypes.Contains(ps.PickupType))
        {
            playerLogicScript.SetTemporalInvulnerability(Duration);
        }
    }
}
