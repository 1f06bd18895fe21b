using System;
using Config;
using Lorrevia;
using Lorrevia.Input;
using Lorrevia.Input.Controller;
using UnityEngine;

/// <summary>
/// First-person movement on the "Player" object: walking, sprinting and jumping through the
/// CharacterController, looking with the camera object, and the weapon held for each category.
/// Input comes from the player's input group.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class PlayerMoveScript : MonoBehaviour
{
	internal const int JumpInput = 2;
	internal const int SprintInput = 3;
	internal const int NextWeaponInput = 4;
	internal const int PreviousWeaponInput = 5;
	internal const int AmuletInput = 6;
	// The HUD reads these three from the group: perks, map and pause.
	internal const int PerksInput = 11;
	internal const int MapInput = 12;
	internal const int PauseInput = 17;

	public GameObject hitbox;
	public GameObject cameraObject;
	public GameObject AttackTarget;

	public float GroundAcceleration = 40f;
	public float AirAcceleration = 10f;
	public float JumpSpeed = 6f;
	public float MaxPitch = 85f;

	private CharacterController controller;
	private PlayerLogicScript playerLogic;
	private InputGroup inputGroup;

	private WeaponScript[] weapons = new WeaponScript[4];
	private WeaponScript currentWeapon;
	private WeaponCategories nextCategory;

	private Vector3 speed;
	private float yaw;
	private float pitch;
	private bool sprinting;
	private float lookSensitivity = (GameGlobals.MinGamepadSensitivity + GameGlobals.MaxGamepadSensitivity) / 2f;
	private bool invertHorizontal;
	private bool invertVertical;
	private bool autoAim = true;

	public event Action<WeaponScript, bool> OnChangeWeapon;
	public event Action<WeaponScript> OnWeaponFired;
	public event Action OnJump;

	public InputGroup InputGroup { get { return inputGroup; } }

	/// <summary>
	/// Only a living player in a playing stage walks, looks and attacks.
	/// </summary>
	public bool CanMove
	{
		get { return playerLogic.IsAlive && StageScript.Instance.State == StageScript.StageState.Playing; }
	}

	public bool DisableAttack { get; set; }
	public bool CanSprintSideways { get; set; }
	public bool Sprinting { get { return sprinting; } }
	public bool AutoAim { get { return autoAim; } }
	public bool IsGrounded { get { return controller.isGrounded; } }

	/// <summary>
	/// World velocity.
	/// </summary>
	public Vector3 Speed { get { return speed; } }

	/// <summary>
	/// Velocity in the player's own axes (x sideways, z forward).
	/// </summary>
	public Vector3 RelativeSpeed { get { return Quaternion.Inverse(transform.rotation) * speed; } }

	public float MaxSpeed { get { return playerLogic.MoveSpeed; } }

	public WeaponScript CurrentWeapon { get { return currentWeapon; } }

	public WeaponCategories CurrentWeaponCategory
	{
		get { return currentWeapon != null ? currentWeapon.weaponCategory : WeaponCategories.Free; }
	}

	void Awake()
	{
		controller = GetComponent<CharacterController>();
		playerLogic = GetComponent<PlayerLogicScript>();

		// Each action is read through its bind, so the controls settings rebind it.
		inputGroup = InputManager.Instance.CreateInputGroup();
		foreach (GameControllerBinds bind in GameControllerManager.Binds)
		{
			inputGroup.AddInput(bind.Code, bind);
		}
		InputManager.Instance.AddInputGroup(inputGroup);
	}

	void Start()
	{
		OnSettingsChanged();
	}

	void OnDestroy()
	{
		if (InputManager.Instance != null)
		{
			InputManager.Instance.RemoveGroup(inputGroup);
		}
	}

	/// <summary>
	/// Reads the field of view, look sensitivity, inversion and auto aim from the player's config.
	/// </summary>
	public void OnSettingsChanged()
	{
		if (GameConfig.Instance == null)
			return;

		GameConfigSection config = GameConfig.GameConfigSection;
		cameraObject.camera.fieldOfView = config.FOV;
		lookSensitivity = Mathf.Lerp(GameGlobals.MinGamepadSensitivity, GameGlobals.MaxGamepadSensitivity, config.GamepadSensitivity);
		invertHorizontal = config.InvertHorizontal;
		invertVertical = config.InvertVertical;
		autoAim = config.AutoAim;
	}

	void Update()
	{
		if (StageScript.Instance.IsPaused)
			return;

		float dt = Time.deltaTime;
		bool canMove = CanMove;

		Vector2 move = canMove ? ReadStick(Stick.Left) : Vector2.zero;
		Vector2 look = canMove ? ReadStick(Stick.Right) : Vector2.zero;

		yaw = transform.eulerAngles.y + look.x * lookSensitivity * dt * (invertHorizontal ? -1 : 1);
		pitch = Mathf.Clamp(pitch - look.y * lookSensitivity * dt * (invertVertical ? -1 : 1), -MaxPitch, MaxPitch);
		transform.rotation = Quaternion.Euler(0, yaw, 0);
		cameraObject.transform.localRotation = Quaternion.Euler(pitch, 0, 0);

		bool grounded = controller.isGrounded;

		// Sprinting needs a forward push, or any push once sideways sprinting is allowed.
		sprinting = canMove && inputGroup.GetButtonValue(SprintInput) &&
			(CanSprintSideways ? move.magnitude > 0.5f : move.y > 0.5f);

		float maxSpeed = playerLogic.MoveSpeed * (sprinting ? (float)playerLogic.SprintSpeedFactor : 1f);
		Vector3 wanted = transform.rotation * Vector3.ClampMagnitude(new Vector3(move.x, 0, move.y), 1f) * maxSpeed;
		Vector3 horizontal = Vector3.MoveTowards(new Vector3(speed.x, 0, speed.z), wanted, (grounded ? GroundAcceleration : AirAcceleration) * dt);

		float vertical = speed.y;
		if (grounded && vertical < 0)
		{
			vertical = -1f;
		}
		vertical += Physics.gravity.y * dt;

		speed = new Vector3(horizontal.x, vertical, horizontal.z);

		if (canMove && inputGroup.IsPressed(JumpInput))
		{
			Jump();
		}

		CollisionFlags flags = controller.Move(speed * dt);
		if ((flags & CollisionFlags.Below) != 0 && speed.y < 0)
		{
			speed.y = 0;
		}
		if ((flags & CollisionFlags.Above) != 0 && speed.y > 0)
		{
			speed.y = 0;
		}

		if (canMove && currentWeapon != null)
		{
			if (inputGroup.IsPressed(NextWeaponInput))
			{
				SwitchWeapon(NextHeldCategory(1));
			}
			else if (inputGroup.IsPressed(PreviousWeaponInput))
			{
				SwitchWeapon(NextHeldCategory(-1));
			}
		}
	}

	/// <summary>
	/// The stick pushed furthest on the player's pads.
	/// </summary>
	private static Vector2 ReadStick(Stick stick)
	{
		Vector2 value = Vector2.zero;
		foreach (GamepadIndex index in Gamepad.Resolve(InputManager.PlayerIndices))
		{
			Vector2 pad = Gamepad.Instance(index).GetStick(stick);
			if (pad.sqrMagnitude > value.sqrMagnitude)
			{
				value = pad;
			}
		}
		return value;
	}

	/// <summary>
	/// Jumps only from the ground.
	/// </summary>
	public void Jump()
	{
		if (!controller.isGrounded)
			return;

		speed.y = JumpSpeed;
		if (OnJump != null)
			OnJump();
	}

	#region Weapons

	public bool HasWeapon(WeaponCategories category)
	{
		return weapons[(int)category] != null;
	}

	public WeaponScript GetWeapon(WeaponCategories category)
	{
		return weapons[(int)category];
	}

	private WeaponCategories NextHeldCategory(int step)
	{
		int category = (int)CurrentWeaponCategory;
		for (int i = 0; i < weapons.Length; i++)
		{
			category = (category + step + weapons.Length) % weapons.Length;
			if (weapons[category] != null)
				break;
		}
		return (WeaponCategories)category;
	}

	/// <summary>
	/// Puts a new weapon of the definition in its category's slot, under the camera, and switches
	/// to it. The weapon held there before is destroyed, or dropped as a pickup with dropOld.
	/// </summary>
	internal WeaponScript AddWeapon(WeaponDefinition definition, bool dropOld)
	{
		GameObject instance = Instantiate(Resources.Load<GameObject>(definition.ResourcePath)) as GameObject;
		instance.transform.parent = cameraObject.transform;
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localRotation = Quaternion.identity;

		WeaponScript weapon = instance.GetComponent<WeaponScript>();
		weapon.weaponCategory = definition.WeaponCategory;
		weapon.Init(playerLogic, this);
		weapon.OnFadeOut += Weapon_OnFadeOut;

		PutWeapon(weapon, dropOld);
		return weapon;
	}

	private void PutWeapon(WeaponScript weapon, bool dropOld)
	{
		WeaponCategories category = weapon.weaponCategory;
		WeaponScript old = weapons[(int)category];
		bool wasCurrent = old != null && old == currentWeapon;
		if (old != null)
		{
			DiscardWeapon(old, dropOld);
		}

		weapons[(int)category] = weapon;

		if (currentWeapon == null || wasCurrent)
		{
			Activate(category);
		}
		else
		{
			weapon.gameObject.SetActive(false);
			SwitchWeapon(category);
		}
	}

	private void DiscardWeapon(WeaponScript weapon, bool drop)
	{
		weapons[(int)weapon.weaponCategory] = null;
		if (weapon == currentWeapon)
		{
			currentWeapon = null;
		}
		if (drop)
		{
			weapon.CreatePick(transform.position + new Vector3(0, 1, 0), true);
		}
		Destroy(weapon.gameObject);
	}

	public void RemoveWeapon(WeaponCategories category)
	{
		WeaponScript weapon = weapons[(int)category];
		if (weapon == null)
			return;

		bool wasCurrent = weapon == currentWeapon;
		DiscardWeapon(weapon, false);
		if (wasCurrent)
		{
			Activate(HasWeapon(WeaponCategories.Free) ? WeaponCategories.Free : NextHeldCategory(1));
		}
	}

	/// <summary>
	/// Fades the held weapon out; the weapon of the category fades in when that ends.
	/// </summary>
	public void SwitchWeapon(WeaponCategories category)
	{
		if (weapons[(int)category] == null)
			return;

		nextCategory = category;
		if (currentWeapon == null)
		{
			Activate(category);
		}
		else if (currentWeapon.weaponCategory != category)
		{
			currentWeapon.FadeOut();
		}
	}

	private void Weapon_OnFadeOut()
	{
		if (currentWeapon == null || currentWeapon.WeaponState != WeaponScript.WeaponStates.FadeOut)
			return;

		currentWeapon.gameObject.SetActive(false);
		Activate(nextCategory);
	}

	private void Activate(WeaponCategories category)
	{
		WeaponScript weapon = weapons[(int)category];
		if (weapon == null)
			return;

		currentWeapon = weapon;
		nextCategory = category;
		weapon.gameObject.SetActive(true);
		weapon.FadeIn();

		if (OnChangeWeapon != null)
			OnChangeWeapon(weapon, true);
	}

	/// <summary>
	/// Moves the weapon of one category into another; the weapon held there is destroyed, or
	/// dropped with dropOld.
	/// </summary>
	public void SwitchWeaponCategory(WeaponCategories from, WeaponCategories to, bool dropOld)
	{
		WeaponScript weapon = weapons[(int)from];
		if (weapon == null || from == to)
			return;

		bool wasCurrent = weapon == currentWeapon;
		weapons[(int)from] = null;
		weapon.weaponCategory = to;

		WeaponScript old = weapons[(int)to];
		if (old != null)
		{
			wasCurrent |= old == currentWeapon;
			DiscardWeapon(old, dropOld);
		}
		weapons[(int)to] = weapon;

		if (wasCurrent)
		{
			Activate(to);
		}
	}

	public void WeaponFired(WeaponScript weapon)
	{
		if (OnWeaponFired != null)
			OnWeaponFired(weapon);
	}

	#endregion
}
