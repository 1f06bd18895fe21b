/*
 * Fades the slide camera through a tint post-process. Black 1 tints to black, 0 disables the
 * effect, and 0.25 tints with 0.75 white. Start sets Black to 1.
 */
using UnityEngine;

internal class IntroCameraEffects : MonoBehaviour
{
	private Postprocess black;

	public Shader tintShader;

	private float totalBlack;

	private void Awake()
	{
		if (!base.enabled)
		{
			return;
		}
		this.black = base.gameObject.AddComponent<Postprocess>();
		this.black.material = new Material(this.tintShader);
		this.black.material.color = Color.black;
	}

	private void Start()
	{
		this.totalBlack = 1f;
	}

	public float Black
	{
		get
		{
			return this.totalBlack;
		}
		set
		{
			this.totalBlack = value;
		}
	}

	private void Update()
	{
		this.black.enabled = (this.totalBlack > 0f);
		this.black.material.color = Color.white * Mathf.Clamp01(1f - this.totalBlack);
	}
}
