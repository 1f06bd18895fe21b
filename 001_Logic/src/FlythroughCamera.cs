/*
 * In play mode only, adds up elapsed seconds each frame and has Controller set this object's
 * transform for that time.
 */
using Lorrevia;
using Lorrevia.Input;
using UnityEngine;
[ExecuteInEditMode]
internal class FlythroughCamera : MonoBehaviour
{
	public FlythoughController Controller;

	private float time;

	public bool ExecuteInEditor;

	private void Awake()
	{
		time = 0f;
	}

	private void Start()
	{
		time = 0f;
	}

	private void Update()
	{
		if (Application.isPlaying)
		{
			time += Time.deltaTime;
			Controller.UpdateTransformAtTime(base.transform, time);
		}
	}
}
