/*
 * Multiplies the player's mana usage factor for the Free, Mana1, Mana2 and Mana3 weapon categories
 * by Factor while the player stands still. One multiplicative buff object is shared by all four
 * categories, so writing its Value once per frame changes them together, and each category's final
 * value is then recomputed. Start needs StageScript.Instance and its player logic to exist
 * already.
 */
using UnityEngine;
using Lorrevia.Utils;
using Logic.Buffs;

internal class DecreaseManaUsageWhenStationary : MonoBehaviour
{
	public float Factor = 1.5f;

	BuffFloat manaBuff;

	void Start()
	{
		// Starts at 1, a neutral multiplier, until the first Update sets it.
		manaBuff = new BuffFloat(BuffTypes.Multiplicative, 1);

		StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Free).AddBuff(manaBuff);
		StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana1).AddBuff(manaBuff);
		StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana2).AddBuff(manaBuff);
		StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana3).AddBuff(manaBuff);
	}

	void Update()
	{
		// Stillness is judged by the _XZ() part of the relative speed: a magnitude at or below
		// 0.01 applies Factor, and anything faster resets the multiplier to 1.
		if(StageScript.Instance.PlayerMove.RelativeSpeed._XZ().magnitude <= 0.01f)
			manaBuff.Value = Factor;
		else
			manaBuff.Value = 1;

		// The final values are recomputed every frame, after the shared buff's value has been
		// written.
		StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Free).UpdateFinalValue();
		StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana1).UpdateFinalValue();
		StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana2).UpdateFinalValue();
		StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana3).UpdateFinalValue();
	}
}
