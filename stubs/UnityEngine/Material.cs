// Stand-in for the engine: Material, Shader and PhysicMaterial (hold their data; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		private static readonly Dictionary<string, int> s_PropertyIds = new Dictionary<string, int>();

		public int maximumLOD = 2147483647;

		public static int PropertyToID(string name)
		{
			lock (s_PropertyIds)
			{
				int id;
				if (!s_PropertyIds.TryGetValue(name, out id))
				{
					id = s_PropertyIds.Count + 1;
					s_PropertyIds.Add(name, id);
				}
				return id;
			}
		}
	}

	public class Material : Object
	{
		private static readonly int s_ColorId = Shader.PropertyToID("_Color");

		private Dictionary<int, Color> colors = new Dictionary<int, Color>();
		private Dictionary<int, float> floats = new Dictionary<int, float>();

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }

		internal Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : string.Empty;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			colors = new Dictionary<int, Color>(source.colors);
			floats = new Dictionary<int, float>(source.floats);
		}

		public Color color
		{
			get { return GetColor(s_ColorId); }
			set { SetColor(s_ColorId, value); }
		}

		/// <summary>
		/// HasProperty here is true only for a color or float already set on this material; Unity
		/// asks the shader, so a shader property that was never set still counts there.
		/// </summary>
		public bool HasProperty(int nameID) { return colors.ContainsKey(nameID) || floats.ContainsKey(nameID); }
		public bool HasProperty(string propertyName) { return HasProperty(Shader.PropertyToID(propertyName)); }

		public void SetColor(int nameID, Color color) { colors[nameID] = color; }
		public void SetColor(string propertyName, Color color) { SetColor(Shader.PropertyToID(propertyName), color); }

		public Color GetColor(int nameID)
		{
			Color c;
			return colors.TryGetValue(nameID, out c) ? c : (nameID == s_ColorId ? Color.white : Color.clear);
		}

		public Color GetColor(string propertyName) { return GetColor(Shader.PropertyToID(propertyName)); }

		public void SetFloat(int nameID, float value) { floats[nameID] = value; }
		public void SetFloat(string propertyName, float value) { SetFloat(Shader.PropertyToID(propertyName), value); }

		public float GetFloat(int nameID)
		{
			float f;
			return floats.TryGetValue(nameID, out f) ? f : 0f;
		}

		public float GetFloat(string propertyName) { return GetFloat(Shader.PropertyToID(propertyName)); }
	}

	/// <summary>
	/// Empty here; Unity's PhysicMaterial carries friction and bounciness settings.
	/// </summary>
	public class PhysicMaterial : Object
	{
	}
}
