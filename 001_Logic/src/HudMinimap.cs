/*
 * Shows a minimap camera's render texture in a HUD widget and keeps the camera's viewport matched
 * to the widget's size. The camera runs only while the widget is fully opaque, and the widget can
 * optionally hide itself during fights.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class HudMinimap : MonoBehaviour {
    UIWidget widget;
    MinimapCamera minimapCamera;
    UITexture texture;
    float targetAlpha;

    public bool HideOnFight;

    void Awake () {
        widget = GetComponent<UIWidget>();
        // The handler is hooked before minimapCamera is found, which is why DimensionsChanged
        // returns early while it is still null.
        widget.onChange += DimensionsChanged;

        texture = GetComponentInChildren<UITexture>();

        Transform minimapCameraObj = transform.FindChild("MinimapCamera");
        minimapCamera = minimapCameraObj.GetComponent<MinimapCamera>();
        DimensionsChanged();
    }

    void Start()
    {
        texture.mainTexture = minimapCamera.camera.targetTexture;
        texture.alpha = 0;
    }

    void OnEnable()
    {
        DimensionsChanged();
    }

    void Update () {
        if (HideOnFight)
            widget.alpha = StageScript.Instance.IsFighting ? 0 : 1;

        // finalAlpha includes parent alpha, so the camera renders only when the widget is fully
        // visible. The texture is shown only while the camera is active.
        minimapCamera.gameObject.SetActive(widget.finalAlpha >= 1);
        texture.alpha = minimapCamera.gameObject.activeInHierarchy ? 1 : 0;
    }

    void DimensionsChanged()
    {
        if (minimapCamera == null) return;

        // Resizes the camera only once the widget sits under a UI root.
        if (widget.root != null)
            minimapCamera.UpdateRect(widget.width, widget.height);
    }
}
