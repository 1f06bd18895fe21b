/*
 * Builds a mesh of triCount identical flat quads, each totalWidth by totalHeight, centred on the
 * origin in the XY plane with normals along +Z. Each quad adds four vertices and six indices, so
 * triCount 2 gives 8 vertices and 12 indices, and all copies overlap exactly.
 */
using UnityEngine;

namespace Lorrevia.Utils
{
    public class MeshUtils
    {
        public static Mesh GetQuad(int triCount, float totalWidth, float totalHeight)
        {
            var m = new Mesh();
            // DontSave keeps the mesh out of saved scenes and out of scene-unload cleanup, so the
            // caller must destroy it.
            m.hideFlags = HideFlags.DontSave;
            var vertices = new Vector3[triCount * 4];
            var uv = new Vector2[triCount * 4];
            var normals = new Vector3[triCount * 4];
            var triangles = new int[triCount * 6];
            for (var i = 0; i < triCount; i++)
            {
                var firstVertex = i * 4;
                var firstIndex = i * 6;

                vertices[firstVertex + 0] = new Vector3(totalWidth * 0.5f, totalHeight * 0.5f, 0);
                vertices[firstVertex + 1] = new Vector3(totalWidth * 0.5f, -totalHeight * 0.5f, 0);
                vertices[firstVertex + 2] = new Vector3(-totalWidth * 0.5f, totalHeight * 0.5f, 0);
                vertices[firstVertex + 3] = new Vector3(-totalWidth * 0.5f, -totalHeight * 0.5f, 0);

                uv[firstVertex + 0] = new Vector2(1, 1);
                uv[firstVertex + 1] = new Vector2(1, 0);
                uv[firstVertex + 2] = new Vector2(0, 1);
                uv[firstVertex + 3] = new Vector2(0, 0);

                normals[firstVertex + 0] = new Vector3(0, 0, 1);
                normals[firstVertex + 1] = new Vector3(0, 0, 1);
                normals[firstVertex + 2] = new Vector3(0, 0, 1);
                normals[firstVertex + 3] = new Vector3(0, 0, 1);

                // Each quad is split into triangles (0,1,2) and (2,1,3): top-right, bottom-right,
                // top-left, then top-left, bottom-right, bottom-left. The two share the diagonal
                // between vertices 1 and 2.
                triangles[firstIndex + 0] = firstVertex + 0;
                triangles[firstIndex + 1] = firstVertex + 1;
                triangles[firstIndex + 2] = firstVertex + 2;
                triangles[firstIndex + 3] = firstVertex + 2;
                triangles[firstIndex + 4] = firstVertex + 1;
                triangles[firstIndex + 5] = firstVertex + 3;
            }
            m.vertices = vertices;
            m.triangles = triangles;
            m.uv = uv;
            m.normals = normals;
            return m;
        }
    }
}
