/*
 * Turns the object to face Camera.current just before each camera renders it, so it faces every
 * camera that draws it. Its 3D and Vertical options work like a per-frame billboard.
 */
using UnityEngine;
public class MeshBillboardBehaviour : MonoBehaviour {
	
	public bool Is3dBillboard;
	public bool Vertical;
	
	public void OnWillRenderObject()
	{
		Camera cam = Camera.current;
		Vector3 cameraDir;
		if (Is3dBillboard)
			cameraDir = cam.transform.position - transform.position;
		else
			cameraDir = cam.transform.forward;
		cameraDir = -cameraDir;
		Vector3 camera_up = Vertical ? Vector3.up : cam.transform.up;
		if (Vertical)
			cameraDir.y = 0;
		transform.LookAt(transform.position - cameraDir, camera_up);
	}
	
	void Start ()
	{
	}
}
