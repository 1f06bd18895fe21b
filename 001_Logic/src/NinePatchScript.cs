/*
 * Builds a nine-slice mesh of 16 vertices: a Size rectangle split into four corners, four edges
 * and a center. The borders keep a fixed width while the center stretches, and UVs map fixed
 * texture border fractions onto them. Awake creates the mesh, the arrays and the triangle list
 * once. UpdateMesh recomputes positions and UVs from the public fields and then calls
 * UpdateColors, which writes one color to every vertex. Both update methods need Awake to have
 * run, because they write into the mesh and arrays it allocates.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode]
public class NinePatchScript : MonoBehaviour
{
    private Mesh mesh;
    private Vector3[] vertList;
    private Vector2[] uvList;
    private Color32[] colorList;

    public float BorderLeft = 0.25f;
    public float BorderTop = 0.25f;
    public float BorderRight = 0.25f;
    public float BorderBottom = 0.25f;

    public float TexBorderLeft = 0.4f;
    public float TexBorderTop = 0.4f;
    public float TexBorderRight = 0.4f;
    public float TexBorderBottom = 0.4f;

    public Vector2 Size;
    public bool AsOuterBorder;

    public bool UseXzCoords = true;

    public Color VertexColor = Color.white;

    void Awake()
    {
        if (mesh != null)
        {
            return;
        }

        mesh = new Mesh();
        mesh.name = "NinePatchMesh";
        GetComponent<MeshFilter>().mesh = mesh;
        // Four columns by four rows of vertex lines give the 16 corners of the nine patches.
        vertList = new Vector3[16];
        uvList = new Vector2[vertList.Length];
        colorList = new Color32[vertList.Length];
        // Vertices are filled before triangles are assigned, because Unity rejects triangle
        // indices that point past the mesh's vertices.
        UpdateMesh();

        // Two triangles per patch, 54 indices in all. Each corner, edge and the center uses the
        // four vertices at its own corners as laid out in UpdateMesh.
        int[] tris = new int[]
                         {
                             0, 1, 2, 2, 1, 3,
                             1, 5, 3, 1, 4, 5,
                             4, 6, 5, 6, 7, 5,
                             7, 8, 5, 7, 9, 8,
                             9, 11, 8, 9, 10, 11,
                             8, 13, 12, 8, 11, 13,
                             12, 14, 15, 12, 13, 14,
                             3, 15, 2, 3, 12, 15,
                             5, 12, 3, 5, 8, 12
                         };

        mesh.triangles = tris;
    }

    public void UpdateColors()
    {
        // Each channel is scaled to 0..255 and rounded, so 0.5 becomes 128.
        Color32 newColor = new Color32((byte)Mathf.RoundToInt(VertexColor.r * 255),
                                      (byte)Mathf.RoundToInt(VertexColor.g * 255),
                                      (byte)Mathf.RoundToInt(VertexColor.b * 255),
                                      (byte)Mathf.RoundToInt(VertexColor.a * 255));

        for (int i = 0; i < vertList.Length; i++)
        {
            colorList[i] = newColor;
        }

        mesh.colors32 = colorList;
    }

    [ContextMenu("UpdateMesh")]
    public void UpdateMesh()
    {
        Vector2 size = Size;

        // When set, Size describes the inner area and the borders are added outside it; otherwise
        // the borders take space inside Size.
        if (AsOuterBorder)
        {
            size.x += (BorderLeft + BorderRight);
            size.y += (BorderTop + BorderBottom);
        }

        float leftPlane = -size.x / 2;
        // Inner planes are clamped at the center, so oversized borders collapse the middle instead
        // of crossing over. With width 1 and BorderLeft 0.75, -0.5 + 0.75 = 0.25 is clamped to 0.
        float leftInnerPlane = Mathf.Min(0, -size.x / 2 + BorderLeft);

        float rightPlane = size.x / 2;
        float rightInnerPlane = Mathf.Max(0, size.x / 2 - BorderRight);

        float bottomPlane = -size.y / 2;
        float bottomInnerPlane = Mathf.Min(0, -size.y / 2 + BorderBottom);

        float topPlane = size.y / 2;
        float topInnerPlane = Mathf.Max(0, size.y / 2 - BorderTop);

        vertList[0] = new Vector3(leftPlane, topPlane, 0);
        // V runs from 0 at the top row to 1 at the bottom. Each texture border fraction is
        // measured in from its own edge of the 0..1 range.
        uvList[0] = new Vector2(0, 0);
        vertList[1] = new Vector3(leftInnerPlane, topPlane, 0);
        uvList[1] = new Vector2(TexBorderLeft, 0);
        vertList[2] = new Vector3(leftPlane, topInnerPlane, 0);
        uvList[2] = new Vector2(0, TexBorderTop);
        vertList[3] = new Vector3(leftInnerPlane, topInnerPlane, 0);
        uvList[3] = new Vector2(TexBorderLeft, TexBorderTop);

        vertList[4] = new Vector3(rightInnerPlane, topPlane, 0);
        uvList[4] = new Vector2(1 - TexBorderRight, 0);
        vertList[5] = new Vector3(rightInnerPlane, topInnerPlane, 0);
        uvList[5] = new Vector2(1 - TexBorderRight, TexBorderTop);
        vertList[6] = new Vector3(rightPlane, topPlane, 0);
        uvList[6] = new Vector2(1, 0);
        vertList[7] = new Vector3(rightPlane, topInnerPlane, 0);
        uvList[7] = new Vector2(1, TexBorderTop);

        vertList[8] = new Vector3(rightInnerPlane, bottomInnerPlane, 0);
        uvList[8] = new Vector2(1 - TexBorderRight, 1 - TexBorderBottom);
        vertList[9] = new Vector3(rightPlane, bottomInnerPlane, 0);
        uvList[9] = new Vector2(1, 1 - TexBorderBottom);
        vertList[10] = new Vector3(rightPlane, bottomPlane, 0);
        uvList[10] = new Vector2(1, 1);
        vertList[11] = new Vector3(rightInnerPlane, bottomPlane, 0);
        uvList[11] = new Vector2(1 - TexBorderRight, 1);

        vertList[12] = new Vector3(leftInnerPlane, bottomInnerPlane, 0);
        uvList[12] = new Vector2(TexBorderLeft, 1 - TexBorderBottom);
        vertList[13] = new Vector3(leftInnerPlane, bottomPlane, 0);
        uvList[13] = new Vector2(TexBorderLeft, 1);
        vertList[14] = new Vector3(leftPlane, bottomPlane, 0);
        uvList[14] = new Vector2(0, 1);
        vertList[15] = new Vector3(leftPlane, bottomInnerPlane, 0);
        uvList[15] = new Vector2(0, 1 - TexBorderBottom);

        if (UseXzCoords)
        {
            for (int i = 0; i < vertList.Length; i++)
            {
                // Swapping y and z lays the mesh flat in the XZ plane, with the top edge toward
                // +z.
                vertList[i] = new Vector3(vertList[i].x, vertList[i].z, vertList[i].y);
            }
        }

        mesh.vertices = vertList;
        mesh.uv = uvList;
        // Bounds are recomputed because the positions change with Size and the borders.
        mesh.RecalculateBounds();
        UpdateColors();
    }

}
