/*
 * Shows the key icon while the player holds a key and no fight is running. Start subscribes to the
 * player's key-change event and deactivates the object. The handler turns it back on when a key is
 * held, and Update then sets the alpha each frame from the stored flag and the fight state.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class HudKeyIcon : MonoBehaviour
{
    private PlayerLogicScript player;
    private UIWidget widget;
    private bool hasKey;

    private void Start()
    {
        widget = GetComponent<UIWidget>();
        widget.alpha = 0;
        StageScript.Instance.PlayerLogic.OnKeyChange += OnKeyChange;
        //only display this icon if we started with 1 key or more
        gameObject.SetActive(false);
        // Calling the handler with the current state turns the icon straight back on if the player
        // already holds a key.
        OnKeyChange(StageScript.Instance.PlayerLogic.HasKey);
    }

    private void OnDestroy()
    {
        if (StageScript.Instance == null ||
            StageScript.Instance.PlayerLogic == null ||
            StageScript.Instance.PlayerMove == null)
            return;

        StageScript.Instance.PlayerLogic.OnKeyChange -= OnKeyChange;
    }

    private void OnKeyChange(bool hasKey)
    {
        this.hasKey = hasKey;
        // A lost key does not deactivate the object; Update hides it through alpha instead.
        if (hasKey)
        {
            gameObject.SetActive(true);
        }
    }

    private void Update()
    {
        // Hidden during fights even when a key is held.
        this.widget.alpha = (StageScript.Instance.IsFighting ? 0 : (hasKey ? 1 : 0));
    }
}
