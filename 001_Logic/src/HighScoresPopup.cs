/*
 * Popup that shows multi-line text, sizes its widget to the line count and replays its tweens;
 * null or empty text hides it.
 */
using UnityEngine;

public class HighScoresPopup : MonoBehaviour {
  UILabel baseLabel;
  UIWidget widget;

  private void Awake() {
    baseLabel = GetComponentInChildren<UILabel>();
    widget = GetComponent<UIWidget>();
  }

  public void Show(string text) {
    if (text == null || text.Length <= 0) {
      gameObject.SetActive(false);
    }
    else {
      gameObject.SetActive(true);
      NGUITools.BringForward(gameObject);

      // For example, three lines at font size 20 make the widget 60 high.
      int height = text.Split('\n').Length;
      widget.height = height * baseLabel.fontSize;
      baseLabel.text = text;

      var tweeners = GetComponents<UITweener>();
      foreach (var tween in tweeners) {
        tween.ResetToBeginning();
        tween.enabled = true;
      }
    }
  }
}
