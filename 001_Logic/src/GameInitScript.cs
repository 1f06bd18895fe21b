/*
 * Checks each frame and loads NextScene once the global config reports it is loaded.
 */
using UnityEngine;

internal class GameInitScript : MonoBehaviour
{
	public string NextScene;

	private void Update()
	{
		if (Config.GlobalConfig.Instance.ConfigLoaded)
		{
			Application.LoadLevel(this.NextScene);
		}
	}
}
