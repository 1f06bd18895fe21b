// Stand-in for the image effect: bloom on a camera (settings held; nothing is drawn).
using UnityEngine;

public class Bloom : MonoBehaviour
{
	public float bloomIntensity = 0.5f;
	public float bloomThreshhold = 0.5f;
}
