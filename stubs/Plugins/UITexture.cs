// Stand-in for the UI add-on: a widget showing a texture.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
