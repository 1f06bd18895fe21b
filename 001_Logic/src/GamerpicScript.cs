/*
 * Shows the main player's gamertag and picture, and hides the container through alpha when no
 * signed-in gamer is found. Awake destroys the object itself.
 */
using Lorrevia;
using Lorrevia.Game;
using Lorrevia.GameUtils.Mode;
using UnityEngine;

class GamerpicScript : MonoBehaviour {

  public UILabel label;
  public UITexture texture;
  public UIWidget container;

  void Awake() {
    Destroy(gameObject);
  }

  void Update() {
    ISignedInGamer player = null;

    if (GameManager.MainPlayerIndex.HasValue) {
      player = PlatformInterface.Instance.GetGamer(GameManager.MainPlayerIndex.Value);
    }
    if (player != null) {
      container.alpha = 1f;
      label.text = player.Gamertag;
      texture.mainTexture = player.GetTexture();
    }
    else {
      container.alpha = 0f;
    }
  }

}
