/*
 * Gives the player a multiplicative damage boost of Power once the component starts. The first
 * time the player takes a hit or periodic damage, it removes the boost and destroys its own
 * GameObject, which also unsubscribes it from both damage events.
 */
using UnityEngine;
using Logic.Buffs;

internal class ExtraDamageUntilHit : MonoBehaviour {

	PlayerLogicScript playerLogicScript;
	BuffFloat buff;
	public float Power = 2f;

	private void Awake() {
		
	}

	private void Start () {
		playerLogicScript = StageScript.Instance.PlayerLogic;
		playerLogicScript.OnHurt += playerLogicScript_OnHurt;
		playerLogicScript.OnPeriodicHurt += playerLogicScript_OnPeriodicHurt;

		buff = new BuffFloat(BuffTypes.Multiplicative, Power);
		playerLogicScript.DamageBoost.AddBuff(buff);
	}

	private void playerLogicScript_OnPeriodicHurt (float obj) {
		StageScript.Instance.PlayerLogic.DamageBoost.RemoveBuff(buff);
		Destroy(gameObject);
	}

	private void OnDestroy() {
		// OnDestroy can run after the stage singleton or its player is gone, so unsubscribing is
		// skipped then.
		if (!StageScript.HasInstance) return;
		if (StageScript.Instance.PlayerLogic == null) return;
		StageScript.Instance.PlayerLogic.OnHurt -= playerLogicScript_OnHurt;
		StageScript.Instance.PlayerLogic.OnPeriodicHurt -= playerLogicScript_OnPeriodicHurt;
	}

	void playerLogicScript_OnHurt (DamageStruct obj) {
		StageScript.Instance.PlayerLogic.DamageBoost.RemoveBuff(buff);
		Destroy(gameObject);
	}
}
