/*
 * Destroys itself as soon as it wakes, so its empty per-frame update never runs.
 */
using UnityEngine;
using Lorrevia.Utils;
using Logic;
using Logic.Buffs;

internal class CheatsScript : MonoBehaviour
{
	private string lastInput = string.Empty;

	private void Awake()
	{
		DestroyImmediate(this);
	}

	void Update()
	{
	}
}
