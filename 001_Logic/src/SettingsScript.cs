/*
 * Settings hub. Each button remembers the currently selected UI object and then pushes a
 * sub-settings panel. When the panel manager reports that this panel is on top again, that object
 * is reselected, so focus returns to the button that opened the sub-panel. Start subscribes to
 * panel changes and sets the menu presence for the main player.
 */
using UnityEngine;
using Lorrevia.Game;
using Lorrevia.GameUtils.Mode;
using Lorrevia.Utils;

public class SettingsScript : MonoBehaviour
{
    public string GraphicSettingsButtonTag = "Graphics";
    private GameObject graphicSettingsButton;

    private GameObject selectedObject;

    void Start()
    {
        PanelManager.Instance.OnPanelChange += OnPanelChange;
        PlatformInterface.Instance.SetPresence(GameManager.MainPlayerIndex.Value, "Menu", "PresenceMenu");
    }

    void Awake()
    {
        graphicSettingsButton = SceneUtils.GetChildWithSuffix(gameObject, GraphicSettingsButtonTag);
    }

    private void OnPanelChange()
    {
        // Focus is restored only while this panel is active and is the current panel;
        // selectedObject stays null until a button has been pressed.
        if (NGUITools.GetActive(this) && PanelManager.Instance.CurrentPanel.gameObject == this.gameObject)
        {
            UICamera.selectedObject = selectedObject;
        }
    }

    public void BackButtonClick()
    {
        PanelManager.Instance.Pop();
    }

    public void SoundButtonClick()
    {
        selectedObject = UICamera.selectedObject;
        PanelManager.Instance.Push("UI/Menu/SoundSettings");
    }

    public void GameButtonClick()
    {
        selectedObject = UICamera.selectedObject;
        PanelManager.Instance.Push("UI/Menu/ConsoleGameSettings");
    }

    public void GraphicsButtonClick()
    {
        selectedObject = UICamera.selectedObject;
        PanelManager.Instance.Push("UI/Menu/WiiUGraphicsSettings");
    }

    public void ControlsButtonClick()
    {
        selectedObject = UICamera.selectedObject;
        PanelManager.Instance.Push("UI/Menu/ConsoleControlSettings");
    }
}
