/*
 * Carries two Inspector flags, isStatic and AllowMerge, with no behaviour.
 */
using UnityEngine;

public class MilkStaticObject : MonoBehaviour {

	public bool isStatic;
	public bool AllowMerge = true;

}
