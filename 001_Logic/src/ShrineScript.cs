/*
 * A room shrine that settles its concrete type when it wakes, picking one of three mana colours at
 * random for mana shrines. While the player is in its room, it keeps a tooltip updated with the
 * sacrifice cost. When the player touches it and can pay, it marks itself used, plays its
 * activation effects and starts the stage's shrine sequence with its own random source. SetType
 * sets the type and used state from outside and re-tints the mana pieces.
 */
using Logic.Shrine;
using Lorrevia.Utils;
using System;
using System.Collections;
using UnityEngine;

class ShrineScript : MonoBehaviour
{
	/// <summary>
	/// Set by a paying touch or by SetType. Once true, the tooltip loop ends and later triggers are
	/// ignored.
	/// </summary>
	private bool used;

	public bool Used
	{
		get
		{
			return this.used;
		}
	}

	public GameObject ActivatedFX;
	public GameObject WaitingFX;
	public GameObject[] ColorizeObjects;
	public ShrineTypes ShrineType;
	public AudioClip SoundFX;
	private ShrineActualTypes shrineActualType;

	public ShrineActualTypes ShrineActualType
	{
		get
		{
			return this.shrineActualType;
		}
	}

	public GameObject Tooltip;
	private RoomScript room;
	private TooltipArea tArea;
	private FastRandom random;

	public void SetRandom(FastRandom random)
	{
		// Copies the caller's current seed into a private generator, then advances the shared one
		// so whatever draws from it next does not start from the same state.
		this.random = new FastRandom(random.CurrentSeed);
		random.Next();
	}

	private void Awake()
	{
		if (ActivatedFX != null)
		{
			ActivatedFX.SetActive(true);
		}

		switch (ShrineType)
		{
			// Unrecognised shrine types fall back to Free.
			case ShrineTypes.Free:
			default:
				shrineActualType = ShrineActualTypes.Free;
				break;
			case ShrineTypes.Health:
				shrineActualType = ShrineActualTypes.Health;
				break;
			case ShrineTypes.Mana:
				// The drawn id is added as an offset to Mana1 in both ShrineActualTypes and
				// WeaponCategories, so type and tint agree only if both enums keep their three
				// mana values consecutive. This uses the global random, not the shrine's own.
				var manaId = GameMath.Random.Next(3);
				shrineActualType = (ShrineActualTypes)((int)ShrineActualTypes.Mana1 + manaId);
				foreach (var col in ColorizeObjects)
				{
					// A small grey base of 0.05 per channel is added to the mana tint before each
					// object is coloured.
					ColorizeObject(col, new Color(0.05f, 0.05f, 0.05f) + GameGlobals.GetManaTint(WeaponCategories.Mana1 + manaId));
				}
				break;
		}

		if (Tooltip != null)
		{
			tArea = Tooltip.GetComponent<TooltipArea>();
		}

		if (WaitingFX != null)
		{
			WaitingFX.SetActive(true);
		}

		if (ActivatedFX != null)
		{
			ActivatedFX.SetActive(false);
		}
	}


	public void SetType(ShrineActualTypes actualType, bool used)
	{
		shrineActualType = actualType;
		if (ShrineType == ShrineTypes.Mana)
		{
			// Recovers the mana offset from the type, e.g. Mana2 minus Mana1 gives 1, and tints
			// with the weapon category at that same offset.
			var mana = (int)actualType - (int)ShrineActualTypes.Mana1;
			foreach (var col in ColorizeObjects)
			{
				ColorizeObject(col, new Color(0.05f, 0.05f, 0.05f) + GameGlobals.GetManaTint((WeaponCategories)((int)WeaponCategories.Mana1 + mana)));
			}
		}
		this.used = used;
		// A used shrine goes straight to the activated look, without the sound or the one-second
		// delay that Activate has; passing false leaves the effects as they are.
		if (used)
		{
			if (Tooltip != null)
			{
				UnityEngine.Object.Destroy(Tooltip);
				tArea = null;
			}

			if (WaitingFX != null)
			{
				WaitingFX.SetActive(false);
			}

			if (ActivatedFX != null)
			{
				ActivatedFX.SetActive(true);
			}
		}
	}

	private void Start()
	{
		// Needs a RoomScript on this object or a parent; the tooltip loop runs only between that
		// room's enter and exit events.
		room = base.gameObject.GetComponentInParent<RoomScript>();

		room.OnRoomEnter += room_OnRoomEnter;
		room.OnRoomExit += room_OnRoomExit;
	}

	/// <summary>
	/// Rebuilds the tooltip text every frame until the shrine is used, so cost and availability
	/// follow the player's current maxima. A cost is the max value times the sacrifice fraction,
	/// rounded, e.g. max health 200 with a fraction of 0.25 shows 50.
	/// </summary>
	IEnumerator CheckTooltip()
	{
		if (tArea == null)
		{
			yield break;
		}

		if (used)
		{
			yield break;
		}

		while (!used)
		{
			var canPay = StageScript.Instance.PlayerLogic.CanPayShrineSacrifice(this.ShrineActualType);
			switch (ShrineActualType)
			{
				case ShrineActualTypes.Health:
					if (canPay)
					{
						var healthAmount = StageScript.Instance.PlayerLogic.Health.MaxValue * GameGlobals.Shrine_SacrificeAmount(ShrineActualType);
						tArea.TextID = String.Format(Localization.Get("ShrineHealthTooltip"), Mathf.RoundToInt(healthAmount));
                    }
                    else
                    {
                        tArea.TextID = Localization.Get("ShrineHealthTooltipOff");
                    }
					tArea.UpdateText();
					break;
				case ShrineActualTypes.Free:
					tArea.TextID = Localization.Get("ShrineFreeTooltip");
					tArea.UpdateText();
					break;
				case ShrineActualTypes.Mana1:
				case ShrineActualTypes.Mana2:
				case ShrineActualTypes.Mana3:
					if (canPay)
                    {
                        // Maps Mana1, Mana2, Mana3 to weapon category values 1, 2, 3 by
                        // arithmetic.
                        var id = (WeaponCategories)(1 + ShrineActualType - ShrineActualTypes.Mana1);
                        var mana = StageScript.Instance.PlayerLogic.GetMana(id);
                        var manaAmount = mana.MaxValue * GameGlobals.Shrine_SacrificeAmount(ShrineActualType);
						var textId = String.Empty;
						switch (ShrineActualType)
						{
							case ShrineActualTypes.Mana1:
								textId = "ShrineMana1Tooltip";
								break;
							case ShrineActualTypes.Mana2:
								textId = "ShrineMana2Tooltip";
								break;
							case ShrineActualTypes.Mana3:
								textId = "ShrineMana3Tooltip";
								break;
						}

						tArea.TextID = String.Format(Localization.Get(textId), Mathf.RoundToInt(manaAmount));
					}
					else
					{
						tArea.TextID = Localization.Get("ShrineManaTooltipOff");
					}
					tArea.UpdateText();
					break;
			}

			yield return null;
		}
	}

	private void room_OnRoomExit(RoomScript obj)
	{
		// Stops every coroutine on this component, including Activate if the player leaves during
		// its one-second wait.
		StopAllCoroutines();
	}

	private void room_OnRoomEnter(RoomScript obj)
	{
		// Each enter starts a new loop and each exit stops it, so one loop runs at a time while
		// enter and exit alternate.
		StartCoroutine(CheckTooltip());
	}

	private void ColorizeObject(GameObject go, Color color)
	{
		// Colours whichever of particle system, light and renderer the object has. Reading
		// renderer.material gives the object its own material instance, and the rim colour takes
		// the new RGB but keeps its own alpha.
		if (go.particleSystem != null)
		{
			go.particleSystem.startColor = color;
		}
		if (go.light != null)
		{
			go.light.color = color;
		}
		if (go.renderer != null)
		{
			go.renderer.material.color = color;
			int prop = Shader.PropertyToID("_RimColor");
			if (go.renderer.material.HasProperty(prop))
			{
				var orig = go.renderer.material.GetColor(prop);
				go.renderer.material.SetColor(prop, new Color(color.r, color.g, color.b, orig.a));
			}

		}

	}

	private void OnTriggerEnter(Collider c)
	{
		if (used)
		{
			return;
		}

		// Only the player object itself or a direct child of it gets through this check.
		if (c.gameObject != StageScript.Instance.Player && (c.transform.parent == null || c.transform.parent.gameObject != StageScript.Instance.Player))
		{
			return;
		}

		// Touching without being able to pay does nothing and leaves the shrine usable later.
		if (!StageScript.Instance.PlayerLogic.CanPayShrineSacrifice(this.shrineActualType))
		{
			return;
		}
		
		// Set before the tooltip is destroyed so the CheckTooltip loop stops at its next check
		// instead of using a null tArea.
		used = true;

		if (Tooltip != null)
        {
            UnityEngine.Object.Destroy(Tooltip);
            tArea = null;

        }

        StartCoroutine(Activate());

		// The sequence starts 2 units above the shrine, using its rotation and the private
		// generator from SetRandom.
		StageScript.Instance.StartShrineSequence(transform.position + new Vector3(0f, 2f, 0f), transform.rotation, shrineActualType, random);
		StageScript.Instance.OnEndShrineSequence += Instance_OnEndShrineSequence;
	}

	IEnumerator Activate()
    {
		if (SoundFX != null)
		{
			NGUITools.PlaySound(SoundFX);
		}

		// The waiting effect switches to the activated one a second after the touch.
		yield return new WaitForSeconds(1.0f);

		if (WaitingFX != null)
		{
			WaitingFX.SetActive(false);
		}

		if (ActivatedFX != null)
		{
			ActivatedFX.SetActive(true);
		}
	}

	private void Instance_OnEndShrineSequence()
	{
		// The handler only unsubscribes itself, so each subscription lasts for one sequence end.
		StageScript.Instance.OnEndShrineSequence -= Instance_OnEndShrineSequence;
	}


}
