/*
 * A pickup for an amulet: Awake sets the grab distance to 2, and picking it up passes this object
 * to the stage's player logic and reports success.
 */
using Lorrevia;
using Lorrevia.Utils;
using UnityEngine;

public class AmuletPickupScript : IPickupScript
{
	public string AmuletId;

	private bool isPlayerDrop;

	private int energy;

	public bool IsPlayerDrop
	{
		get
		{
			return this.isPlayerDrop;
		}
	}

	public int Energy
	{
		get
		{
			return this.energy;
		}
	}

	private void Awake()
	{
		this.grabDistance = 2f;
	}

	public void Init(bool isPlayerDrop, int energy)
	{
		this.isPlayerDrop = isPlayerDrop;
		this.energy = energy;
	}

	public override bool OnPickup()
	{
		StageScript.Instance.PlayerLogic.Pickup(this);
		return true;
	}
}
