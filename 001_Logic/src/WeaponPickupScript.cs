using UnityEngine;

/// <summary>
/// Weapon pickup script.
/// Holds a weapon id. When this gun is spawned, players must be able to
/// walk near it to equip it.
/// </summary>
public class WeaponPickupScript : IPickupScript
{
    private string weaponId;
    public string WeaponId {
        get { return weaponId; }
    }

    private bool isPlayerDrop;
    public bool IsPlayerDrop {
        get { return isPlayerDrop; }
    }

    void Awake() {
        // Set in Awake so it applies before any player proximity check runs.
        grabDistance = GameGlobals.PickupWeaponGrabDistance;
    }

    /// <summary>
    /// Must be called after spawning; until then weaponId is null and Pickup would receive an empty
    /// pickup.
    /// </summary>
    public void Init(string weaponId, bool isPlayerDrop) {      
        this.weaponId = weaponId;
        this.isPlayerDrop = isPlayerDrop;
    }
    
    public override bool OnPickup() {
        // Returning true reports the pickup as consumed regardless of what Pickup does.
        StageScript.Instance.PlayerLogic.Pickup(this, isPlayerDrop);
        return true;
    }

}
