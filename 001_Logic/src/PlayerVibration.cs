/*
 * Drives gamepad rumble and the gamepad light from player events while gamepad input is on. Jumps,
 * hurts and weapon shots trigger timed vibrations. A hurt also sets the light to red at full
 * power, and a shot drops it to 0.1. Update eases the light back to full power in the current
 * weapon category's mana tint, waiting one second after a hurt. It pushes the colour to the pad
 * whenever the stage is not paused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(PlayerMoveScript))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(PlayerLogicScript))]
class PlayerVibration : MonoBehaviour {
	PlayerMoveScript playerMove;
	PlayerLogicScript playerLogic;
	float lightPower;
	float lightPowerDamp;
	Vector3 lightColor;
	Vector3 lightColorDamp;
	/// <summary>
	/// Starts far in the past so the light begins easing at once.
	/// </summary>
	float hurtTime = -1000f;

	void Start () {
		playerMove = gameObject.GetComponent<PlayerMoveScript>();
		playerLogic = gameObject.GetComponent<PlayerLogicScript>();
		playerMove.OnWeaponFired += OnWeaponFired;
		playerMove.OnJump += OnJump;
		playerLogic.OnHurt += OnHurt;
	}

	void Tremble(object parameter) {
		// Unpacks a boxed pair of power and maximum power.
		var data = (KeyValuePair<float, float>)parameter;
		Tremble(data.Key, data.Value);
	}
	void Tremble(float power, float maxPower) {
		// Rumble runs from 0.4 to 1 with power's share of maxPower and lasts maxPower/10 seconds,
		// clamped to 0.4–0.7. For example, power 5 of 10 gives rumble 0.7, and its 1 second is
		// clamped to 0.7.
		var rumble = Mathf.Lerp(0.4f, 1f, power / maxPower);
		float time = Mathf.Clamp(maxPower / 10f, 0.4f, 0.7f);
		if (GameInit.Instance.GamepadInput) {
			Lorrevia.Input.Gamepad.VibrateFor(Lorrevia.Input.InputManager.PlayerIndices, rumble, rumble * 0.7f, time);
		}
	}


	private void OnJump() {
		if (GameInit.Instance.GamepadInput) {
			Lorrevia.Input.Gamepad.VibrateFor(Lorrevia.Input.InputManager.PlayerIndices, 0.4f, 0.4f, 0.2f);
		}
	}

	private void OnHurt(DamageStruct damage) {
		if (GameInit.Instance.GamepadInput) {
			lightColor = new Vector3(1f, 0f, 0f);
			lightPower = 1f;
			hurtTime = Time.time;
			Lorrevia.Input.Gamepad.VibrateFor(Lorrevia.Input.InputManager.PlayerIndices, 0.6f, 0.6f, 0.2f);
		}
	}
	
	private void OnWeaponFired(WeaponScript weapon) {
		if (GameInit.Instance.GamepadInput) {
			lightPower = 0.1f;
			Lorrevia.Input.Gamepad.VibrateFor(Lorrevia.Input.InputManager.PlayerIndices, weapon.VibrationPower, weapon.VibrationPower, weapon.VibrationTime);
		}
	}

	void Update() {
		// Easing stays off for a second after a hurt and while the player is dead, so the red
		// flash holds.
		if (Time.time - hurtTime >= 1f && playerLogic.IsAlive) {
			lightPower = Mathf.SmoothDamp(lightPower, 1f, ref lightPowerDamp, 0.5f);
			lightColor = Vector3.SmoothDamp(lightColor, (Vector4)GameGlobals.GetManaTint(playerMove.CurrentWeaponCategory), ref lightColorDamp, 0.5f);
		}
		
		if (!StageScript.Instance.IsPaused) {
			// Colour is multiplied by lightPower, so the 0.1 set by a shot dims the light until it
			// eases back.
			Lorrevia.Input.Gamepad.SetLightColor(Lorrevia.Input.InputManager.PlayerIndices, new Color(lightColor.x, lightColor.y, lightColor.z, 1f) * lightPower);
		}
	}

	void playClip(AudioClip clip) {
		if (audio.isPlaying) {
			audio.pitch = UnityEngine.Random.Range(0.95f, 1.05f);
			audio.clip = clip;
			audio.Play();
		}
		else {
			audio.PlayOneShot(clip);
			audio.pitch = UnityEngine.Random.Range(0.95f, 1.05f);
		}
	}
}
