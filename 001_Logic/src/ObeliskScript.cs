/*
 * Ties an obelisk to its required BreakableScript, forwarding its hurt and break events as OnHurt
 * and OnDestroy. Init sets max health and experience and splits health into one band per child
 * jewel plus one; each hurt detaches jewels until the rest fit the remaining health.
 */
using System;

using UnityEngine;

[RequireComponent (typeof (BreakableScript))]
class ObeliskScript : MonoBehaviour
{
	public int MaxHealth { get { return breakable.MaxHealth; } }

	public float Health { get { return breakable.Health; } }

	public bool Broken { get { return broken; } }

	public int Experience { get { return experience; } }

	public Action<ObeliskScript> OnDestroy;

	public Action<ObeliskScript> OnHurt;

	private bool broken;
	private int experience;

	private BreakableScript breakable;

	public GameObject JewelParent;
	public GameObject JewelPhysicPrefab;
	public ParticleSystem HitFX;
	private float jewelLife;
	private int jewelCount;

	public void Init(int health, int experience)
	{
		this.experience = experience;
		this.breakable.MaxHealth = health;

		if (JewelParent != null && JewelParent.transform.childCount > 0)
		{
			jewelCount = JewelParent.transform.childCount;
			// With health 300 and 2 jewels each band is 100, so one jewel goes below 200 and the
			// last below 100.
			jewelLife = (float)health / (float)(1 + jewelCount);
		}
	}

	void Awake()
	{
		breakable = GetComponent<BreakableScript>();
		breakable.OnBreak += breakable_OnBreak;
		breakable.OnHurt += breakable_OnHurt;
	}

	void breakable_OnHurt()
	{
		if (OnHurt != null)
		{
			OnHurt (this);
		}
		if (HitFX != null)
		{
			HitFX.Play();
		}
		if (JewelParent != null && JewelParent.transform.childCount > 0)
		{
			while (breakable.Health < jewelCount * jewelLife)
			{
				Transform jewel = JewelParent.transform.GetChild(0);

				if (JewelPhysicPrefab != null)
				{
					// Optionally leaves a physics copy at the jewel's pose before the jewel is
					// destroyed.
					GameObject instance = Instantiate(JewelPhysicPrefab, jewel.position, jewel.rotation) as GameObject;
					instance.transform.localScale = jewel.localScale;
				}

				// Unparented first so the next GetChild(0) already sees the following jewel, since
				// Destroy only takes effect later.
				jewel.parent = null;
				Destroy(jewel.gameObject);
				jewelCount--;
			}
		}
	}

	void breakable_OnBreak ()
	{
		broken = true;
		if (OnDestroy != null)
		{
			OnDestroy( this );
		}
		if (JewelParent != null)
		{
			JewelParent.SetActive(false);
		}
	}

	public void Destroy()
	{
		if(Destroyed) return;
		breakable.Break();
	}

	public bool Destroyed {
		get { return broken; }
	}
}
