/*
 * Destroys its GameObject in Awake when DestroyOnNotChinese or DestroyOnWiiU is set. No other flag
 * is read.
 */
using UnityEngine;

class DestroyOnConsoles : MonoBehaviour {

	public bool DestroyOnXbox = true;
	public bool DestroyOnPS4 = true;
	public bool DestroyOnWiiU = true;
	public bool DestroyOnAndroid = true;
	public bool DestroyOnChinese = false;
	public bool DestroyOnNotChinese = false;

	void Awake()
	{
		if (DestroyOnNotChinese)
		{
			Destroy(gameObject);
			return;
		}
		if (DestroyOnWiiU)
		{
			Destroy(gameObject);
			return;
		}
	}
}
