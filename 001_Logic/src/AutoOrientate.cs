/*
 * Each frame, turns the object to face the way it moved since the previous frame, and exposes that
 * displacement as Direction, unless OrientateForward is off.
 */
using UnityEngine;

public class AutoOrientate : MonoBehaviour {

	protected Vector3 lastPos;
	private Vector3 dir;
	public bool OrientateForward = true;
	
	public Vector3 Direction
	{
		get { return dir; }
	}
	
	public virtual void Start()
	{
		lastPos = transform.position;
	}
	
	public virtual void Update ()
	{
		if (!OrientateForward)
			return;
		
		dir = transform.position - lastPos;
		
		transform.LookAt(transform.position + dir);
		
		lastPos = transform.position;
	}
}
