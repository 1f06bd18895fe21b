// Stand-in for the engine: LayerMask (the project's layer names).
namespace UnityEngine
{
	public struct LayerMask
	{
		private static readonly string[] s_Names = new string[32];

		static LayerMask()
		{
			s_Names[0] = "Default";
			s_Names[1] = "TransparentFX";
			s_Names[2] = "Ignore Raycast";
			s_Names[4] = "Water";
			s_Names[5] = "UI";
			s_Names[8] = "Level";
			s_Names[9] = "Character";
			s_Names[10] = "Trigger";
			s_Names[11] = "Projectile";
			s_Names[12] = "BreakableProjectile";
			s_Names[13] = "NGUI";
			s_Names[14] = "2D UI";
			s_Names[15] = "BreakableDebris";
			s_Names[16] = "BreakableDecoration";
		}

		public static int NameToLayer(string layerName)
		{
			return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(s_Names, layerName);
		}
	}
}
