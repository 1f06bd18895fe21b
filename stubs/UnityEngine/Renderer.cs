// Stand-in for the engine: renderers and Projector (hold materials and state; nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material material_;
		[System.NonSerialized]
		private bool instanced;

		public bool enabled { get; set; } = true;

		// Like the engine, the first access gives this renderer its own copy of the shared material
		// (a blank one when it has none).
		public Material material
		{
			get
			{
				if (!instanced)
				{
					material_ = material_ != null ? new Material(material_) : new Material();
					instanced = true;
				}
				return material_;
			}
			set
			{
				material_ = value;
				instanced = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Bounds localBounds { get; set; }
	}

	public class Projector : Behaviour
	{
		public Material material { get; set; }
	}
}
