/*
 * Sends this camera to screen index 1 when the configured screen is Gamepad and to index 0
 * otherwise, once in Awake and again whenever OnSettingsChanged runs.
 */
using Lorrevia;

using UnityEngine;

[RequireComponent(typeof(Camera))]
class WiiUCamera : MonoBehaviour
{
    private Camera camera;

    private void Awake()
    {
        camera = GetComponent<Camera>();

        // If there is no global config instance, the camera keeps its current target screen.
        if (Config.GlobalConfig.Instance != null)
        {
            if (Config.GlobalConfig.GraphicsConfig.WiiUScreen == Lorrevia.GameUtils.Config.GraphicsConfigSection.WiiUScreens.Gamepad)
            {
                camera.targetScreenIndex = 1;
            }
            else
            {
                camera.targetScreenIndex = 0;
            }
        }
    }

    private void OnSettingsChanged()
    {
        // Makes the same choice as Awake, so a changed screen setting moves the camera to the
        // other screen.
        if (Config.GlobalConfig.GraphicsConfig.WiiUScreen == Lorrevia.GameUtils.Config.GraphicsConfigSection.WiiUScreens.Gamepad)
        {
            camera.targetScreenIndex = 1;
        }
        else
        {
            camera.targetScreenIndex = 0;
        }
    }

}
