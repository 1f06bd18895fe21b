/*
 * Gives a decoration a random uniform scale within ScaleVariation of 1, which is 0.75 to 1.25 by
 * default. When EnableRotation is set, it also adds a random turn of 0–360 degrees about the
 * object's own up axis.
 */
using System;
using UnityEngine;
using Lorrevia;
using Lorrevia.Utils;

public class RandomizeDecoration : MonoBehaviour {
	public float ScaleVariation = 0.25f;
	public bool EnableRotation = true;
	public void Awake() {
		var scale = GameMath.Random.NextFloat(1 - ScaleVariation, 1 + ScaleVariation);
		transform.localScale = new Vector3(scale, scale, scale);
		if (EnableRotation) {
			transform.rotation *= Quaternion.AngleAxis(GameMath.Random.NextFloat(0, 360), Vector3.up);
		}
	}
}
