// Stand-in for the image effect: camera motion blur (switched on and off; nothing is drawn).
using UnityEngine;

public class AmplifyMotionEffect : MonoBehaviour
{
	private static AmplifyMotionEffect sInstance;

	public static AmplifyMotionEffect Instance
	{
		get { return sInstance; }
	}

	void Awake()
	{
		sInstance = this;
	}

	void OnDestroy()
	{
		if (sInstance == this) sInstance = null;
	}
}
