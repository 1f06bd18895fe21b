// Stand-in for the engine: textures (size and pixels held; nothing is drawn).
namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		private Color[] pixels = new Color[0];

		internal Texture2D()
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			// Coordinates outside the texture are skipped here; Unity clamps or repeats them by
			// the wrap mode.
			if (x >= 0 && y >= 0 && x < width && y < height)
				pixels[y * width + x] = color;
		}
	}

	public class RenderTexture : Texture
	{
	}
}
