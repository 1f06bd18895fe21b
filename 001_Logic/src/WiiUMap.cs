/*
 * Activates the first child only when the graphics WiiUScreen setting is TVMap and deactivates it
 * otherwise, checking the setting on Awake.
 */
using Lorrevia;
using UnityEngine;
internal class WiiUMap : MonoBehaviour
{
	private GameObject mapObject;

	private void Awake()
	{
		mapObject = base.transform.GetChild(0).gameObject;
		OnSettingsChanged();
	}

	private void OnSettingsChanged()
	{
		switch (Config.GlobalConfig.GraphicsConfig.WiiUScreen)
		{
		case Lorrevia.GameUtils.Config.GraphicsConfigSection.WiiUScreens.TVMap:
			mapObject.SetActive(true);
			break;
		default:
			mapObject.SetActive(false);
			break;
		}
	}
}
