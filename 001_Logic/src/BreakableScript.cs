using System;
using UnityEngine;

/// <summary>
/// Something the player can break (obelisks, secret doors): health taken through the Hurt
/// message, broken once it reaches zero. Enemy-team damage is ignored.
/// </summary>
public class BreakableScript : MonoBehaviour
{
	[SerializeField]
	private int maxHealth = 10;

	private float health;
	private bool broken;

	public event Action OnBreak;
	public event Action OnHurt;

	/// <summary>
	/// Setting it also restores the health to the new maximum.
	/// </summary>
	public int MaxHealth
	{
		get { return maxHealth; }
		set
		{
			maxHealth = value;
			health = value;
		}
	}

	public float Health
	{
		get { return health; }
	}

	void Awake()
	{
		health = maxHealth;
	}

	void Hurt(DamageStruct damage)
	{
		if (broken || damage.Team == Teams.Enemy)
			return;

		health = Mathf.Max(0, health - damage.Damage);
		if (OnHurt != null) OnHurt();
		if (health <= 0)
			Break();
	}

	/// <summary>
	/// Breaking an already broken thing does nothing.
	/// </summary>
	public void Break()
	{
		if (broken)
			return;
		broken = true;
		health = 0;
		if (OnBreak != null) OnBreak();
		StageScript.Instance.BrokeThing();
	}
}
