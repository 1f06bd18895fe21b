/*
 * Merges every mesh under this object into one new mesh on its own MeshFilter, then deactivates
 * the source objects.
 */
using UnityEngine;

[RequireComponent (typeof (MeshFilter))]
[RequireComponent (typeof (MeshRenderer))]
public class CombineMesh : MonoBehaviour {
	
	void Awake()
	{
		MeshFilter[] filters= GetComponentsInChildren<MeshFilter>();
		CombineInstance[] combine = new CombineInstance[filters.Length];
		int i = 0;
		Matrix4x4 worldToLocalMatrix = transform.worldToLocalMatrix;
		while (i < filters.Length)
		{
			combine[i].mesh = filters[i].sharedMesh;
			// Each child's world matrix is moved into this object's local space so the merged mesh
			// keeps positions.
			combine[i].transform = worldToLocalMatrix * filters[i].transform.localToWorldMatrix;
			filters[i].gameObject.SetActive(false);
			i++;
		}
		MeshFilter mf = transform.GetComponent<MeshFilter>();
		mf.mesh = new Mesh();
		mf.mesh.CombineMeshes(combine);
		// GetComponentsInChildren includes this object's own filter, so the loop deactivated it
		// too, and this line turns it back on.
		transform.gameObject.SetActive(true);
	}	
}
