/*
 * Bobs the object up and down and spins it around its local up axis, relative to its starting
 * local pose.
 */
using UnityEngine;
using Lorrevia.Utils;

public class ItemFloatBehaviour : MonoBehaviour {
	
	[Range(0f, 10f)]
	public float BounceAmplitude = 0.1f;
	
	[Range(0f, 10f)]
	public float BounceSpeed = 2f;

	[Range(0f, 500f)]
	public float RotationSpeed = 50f;
	
	Vector3 localPosition;
	Quaternion localRotation;
	float randomRot;
	
	// Use this for initialization
	void Start ()
	{
		localPosition = transform.localPosition;
		localRotation = transform.localRotation;
		// A random start angle keeps several items from spinning in step.
		randomRot = GameMath.Random.Next(360);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// With BounceSpeed 2 the sine repeats every π ≈ 3.14 s, and the object moves up to
		// BounceAmplitude above and below its start.
		transform.localPosition = localPosition + new Vector3(0, Mathf.Sin(Time.timeSinceLevelLoad * BounceSpeed) * BounceAmplitude, 0); // translate up and down
		transform.localRotation = localRotation * Quaternion.AngleAxis(Time.timeSinceLevelLoad * RotationSpeed + randomRot, Vector3.up);
	}
	
}
