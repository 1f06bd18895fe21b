using UnityEngine;

/// <summary>
/// Full-screen image effect drawn with material while enabled.
/// </summary>
public class Postprocess : MonoBehaviour
{
	public Material material;
}
