/*
 * Listens for the player's pickup event and shows the weapon's localized name with the attached
 * UIPlayTween, but only for weapon pickups. The widget starts fully transparent.
 */
using UnityEngine;
using Logic;
using Lorrevia;

[RequireComponent(typeof(UIWidget))]
public class HudSmallTextNotifications : MonoBehaviour
{
	public UILabel ValueLabel;
	
	private UIWidget widget;

	private void Awake()
	{
		widget = GetComponent<UIWidget>();
	}

	private void Start()
	{
		StageScript.Instance.PlayerLogic.OnPickup += PlayerLogic_OnPickup;
		widget.alpha = 0.0f;
	}

	private void PlayerLogic_OnPickup(IPickupScript obj)
	{
		if (obj is WeaponPickupScript)
		{
			var weaponPickup = obj as WeaponPickupScript;
			ValueLabel.text = Localization.Get(WeaponDefinitionManager.GetWeapon(weaponPickup.WeaponId).Name);
			GetComponent<UIPlayTween>().Play(true);
		}
	}
	
	private void OnDestroy ()
	{
		// Skips unsubscribing when the stage singleton or its player objects are already null.
		if (StageScript.Instance == null || StageScript.Instance.PlayerLogic == null || StageScript.Instance.PlayerMove == null) return;
		StageScript.Instance.PlayerLogic.OnPickup -= PlayerLogic_OnPickup;
	}
	
	private void OnEnable()
	{
	}
}
