using UnityEngine;

/// <summary>
/// Looks down on the minimap tiles above the player's position and renders into a texture the
/// size of the HUD widget that shows it.
/// </summary>
[RequireComponent(typeof(Camera))]
public class MinimapCamera : MonoBehaviour
{
	/// <summary>
	/// Height above the tiles; the tiles lie at StageScript.MinimapHeight.
	/// </summary>
	public float Height = 100f;

	public void UpdateRect(int width, int height)
	{
		var texture = camera.targetTexture;
		if (texture == null)
		{
			texture = new RenderTexture();
			camera.targetTexture = texture;
		}
		texture.width = width;
		texture.height = height;
	}

	private void LateUpdate()
	{
		if (!StageScript.HasInstance || StageScript.Instance.Player == null)
			return;

		Transform player = StageScript.Instance.Player.transform;
		transform.position = new Vector3(player.position.x, StageScript.MinimapHeight + Height, player.position.z);
		// With RotateMinimap the map turns with the player's heading; otherwise north stays up.
		float yaw = Config.GameConfig.Initialized && Config.GameConfig.GameConfigSection.RotateMinimap ? player.eulerAngles.y : 0f;
		transform.rotation = Quaternion.Euler(90f, yaw, 0f);
	}
}
