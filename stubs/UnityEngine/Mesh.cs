// Stand-in for the engine: Mesh, MeshFilter and CombineInstance (geometry data; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		/// <summary>
		/// Setting triangles here leaves bounds unchanged; Unity recalculates the bounds on that
		/// assignment.
		/// </summary>
		public int[] triangles { get; set; } = new int[0];
		public Bounds bounds { get; set; }

		public void RecalculateBounds()
		{
			if (vertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices)
			{
				b.Encapsulate(v);
			}
			bounds = b;
		}

		/// <summary>
		/// colors32 is not combined here and keeps its earlier value; Unity's CombineMeshes merges
		/// vertex colors too.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine)
		{
			List<Vector3> verts = new List<Vector3>();
			List<Vector3> norms = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<int> tris = new List<int>();
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null)
					continue;
				int offset = verts.Count;
				foreach (Vector3 v in ci.mesh.vertices)
					verts.Add(ci.transform.MultiplyPoint(v));
				foreach (Vector3 n in ci.mesh.normals)
					norms.Add(ci.transform.MultiplyVector(n).normalized);
				uvs.AddRange(ci.mesh.uv);
				foreach (int t in ci.mesh.triangles)
					tris.Add(t + offset);
			}
			vertices = verts.ToArray();
			normals = norms.Count == verts.Count ? norms.ToArray() : new Vector3[0];
			uv = uvs.Count == verts.Count ? uvs.ToArray() : new Vector2[0];
			triangles = tris.ToArray();
			RecalculateBounds();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }

		public Mesh mesh
		{
			get { return sharedMesh; }
			set { sharedMesh = value; }
		}
	}
}
