// Stand-in for the UI add-on: time unaffected by the time scale.
using UnityEngine;

public static class RealTime
{
	public static float time
	{
		get { return Time.realtimeSinceStartup; }
	}
}
