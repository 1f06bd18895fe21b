/*
 * Pickup that hands itself to the player's PickupPerk and reports success.
 */
using UnityEngine;


public class PerkPickupScript : IPickupScript {

	void Awake()
	{
		grabDistance = 2;
	}

	public override bool OnPickup() {
		StageScript.Instance.PlayerLogic.PickupPerk(this);
		return true;
	}
}
