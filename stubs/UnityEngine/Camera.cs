// Stand-in for the engine: Camera and Light (hold their settings; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private static readonly List<Camera> s_Cameras = new List<Camera>();

		public float fieldOfView { get; set; } = 60f;
		public float depth { get; set; }
		public Color backgroundColor { get; set; }
		public RenderTexture targetTexture { get; set; }
		public int eventMask { get; set; } = -1;
		public int targetScreenIndex { get; set; }

		public Camera()
		{
			lock (s_Cameras)
			{
				s_Cameras.Add(this);
			}
		}

		// Enabled cameras in active objects, lowest depth first.
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> live = new List<Camera>();
				lock (s_Cameras)
				{
					s_Cameras.RemoveAll(c => c == null);
					foreach (Camera c in s_Cameras)
					{
						if (c.isActiveAndEnabled)
							live.Add(c);
					}
				}
				live.Sort((a, b) => a.depth.CompareTo(b.depth));
				return live.ToArray();
			}
		}

		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
				{
					if (c.gameObject.tag == "MainCamera")
						return c;
				}
				return null;
			}
		}

		// Nothing renders, so the camera "being rendered" is the main one.
		public static Camera current
		{
			get { return main; }
		}
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public LightShadows shadows { get; set; }
	}
}
