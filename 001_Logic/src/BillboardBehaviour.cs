/*
 * Turns the object each frame to face the main camera, and stops updating while no camera sees it.
 */
using UnityEngine;

[AddComponentMenu("Lorrevia/Billboard")]
public class BillboardBehaviour : MonoBehaviour {
	
	private Camera cam;
	public bool Is3dBillboard;
	public bool Vertical;
	
	public void OnBecameInvisible()
	{
		enabled = false;
	}
	
	public void OnBecameVisible()
	{
		enabled = true;
	}
	
	void Start()
	{
		cam = Camera.main;
	}
	
	void Update () {
		if (cam != null)
		{
			Vector3 cameraDir;
			if (Is3dBillboard)
				cameraDir = cam.transform.position - transform.position;
			else
				cameraDir = cam.transform.rotation * Vector3.back;
			// After the negation, 3D mode makes LookAt aim straight at the camera. Otherwise the
			// forward axis is set opposite to the camera's view direction. With Vertical set, y is
			// zeroed so the object only yaws.
			cameraDir = -cameraDir;
			Vector3 camera_up = Vertical ? Vector3.up : cam.transform.rotation * Vector3.up;
			if (Vertical)
				cameraDir.y = 0;
			transform.LookAt(transform.position - cameraDir, camera_up);
		}
	}
}
