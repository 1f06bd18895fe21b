/*
 * Sets the attached camera's event mask to zero in Start, then removes itself.
 */
using UnityEngine;

class ClearCameraEventMask : MonoBehaviour {

	void Start ()
	{
		if (camera != null)
		{
			camera.eventMask = 0;
			Destroy(this);
		}
	}
	
}
