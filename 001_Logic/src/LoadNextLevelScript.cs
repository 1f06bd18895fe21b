/*
 * Loads the next stage level on Awake, then destroys itself.
 */
using UnityEngine;

class LoadNextLevelScript : MonoBehaviour
{
	private void Awake() {

		StageScript.Instance.LoadNextLevel();
		Destroy(gameObject);
	}
}
