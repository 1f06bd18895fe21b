using UnityEngine;

/// <summary>
/// Whatever dealt a hit (an attack, an enemy move); carried in DamageStruct.Source and told when
/// the hit lands.
/// </summary>
public interface IDamageSource
{
	void DidHurt(GameObject damageReceiver, DamageStruct damage);

	void DidPeriodicHurt(GameObject damageReceiver, DamageStruct damage);
}
