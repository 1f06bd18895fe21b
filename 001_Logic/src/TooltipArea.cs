/*
 * Shows a UI panel, built from UIPrefab under the first UI root, that follows this object or its
 * first child on screen while a collider with the chosen tag is inside this trigger. The label
 * shows TextID itself or its localised string, set in Start and again by UpdateText. OnDestroy
 * removes the panel together with this object.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TooltipArea : MonoBehaviour
{
    public GameObject UIPrefab;
    public string TextID = "KeyNeeded";
    public string Tag = "Player";
    public bool Localize = true;

    private GameObject uiPanel;
    private UILabel uiLabel;

    private void Start()
    {
        // With no UI root the panel is never created, and uiPanel stays null.
        if (UIRoot.list != null && UIRoot.list.Count > 0)
        {
            uiPanel = NGUITools.AddChild(UIRoot.list[0].gameObject, UIPrefab);

            var follower = uiPanel.AddComponent(typeof(UIFollowTarget)) as UIFollowTarget;

            if (transform.childCount > 0)
            {
                // The panel follows the first child if there is one, and otherwise this object.
                follower.target = transform.GetChild(0);
            }
            else
            {
                follower.target = transform;
            }

            uiLabel = uiPanel.GetComponentInChildren<UILabel>();

            if (Localize)
            {
                uiLabel.text = Localization.Get(TextID);
            }
            else
            {
                uiLabel.text = TextID;
            }

            follower.enabled = true;
            // The panel starts hidden; the trigger shows it.
            uiPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Refreshes the label after TextID or Localize has changed; it does nothing if the panel was
    /// never built.
    /// </summary>
    public void UpdateText()
    {
        if (uiPanel == null)
        {
            return;
        }

        if (Localize)
        {
            uiLabel.text = Localization.Get(TextID);
        }
        else
        {
            uiLabel.text = TextID;
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        // A null or empty Tag lets any collider show the panel.
        if (Tag == null || Tag.Length <= 0 || other.gameObject.tag == Tag)
        {
            uiPanel.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Hides the panel for any collider that leaves, whatever its tag.
        uiPanel.SetActive(false);
    }

    private void OnDestroy()
    {
        Destroy(uiPanel);
    }
}
