/*
 * Switches a light off when it is far from the main camera, optionally with a fade. UpdateCull
 * polls at about UpdateFPS with ±10% jitter. It weights distances behind the camera up by
 * BackDistanceFactor, scales them by QualitySettings.lodBias, and compares the result with range ×
 * CullRange. When the on/off state should change, DoFade eases intensity toward full or zero, or
 * the light and halo are toggled at once.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (Light))]
public class MilkLODLight : MonoBehaviour
{
	public float CullRange = 8;
	public float UpdateFPS = 10;
	public float BackDistanceFactor = 0.3f;
	
	public bool UseLODBias = true;
	[Range(0, 1)]
	public float LODBiasFactor = 1f;
	
	public bool FadeLight = true;
	
	private Light light;
	private Behaviour halo;
	
	private float initialIntensity;
	private Coroutine fadeCoroutine;
	private bool enable;
	private float currentValue;
	
	void Awake ()
	{
		light = this.GetComponent<Light>();
		// The halo is looked up by its type name and is null when absent.
		halo = GetComponent("Halo") as Behaviour;
		initialIntensity = light.intensity;
	}
	
	void OnEnable ()
	{
		StartCoroutine(UpdateCull());
    }
	
	IEnumerator UpdateCull ()
	{
		Camera camera = null;
		
		while (true)
        {
			if (camera == null)
				camera = Camera.main;
			if (camera != null)
			{
	            Vector3 cameraPos = camera.transform.position;
	            Vector3 ownPos = transform.position;
	            float distance = Vector3.Distance(ownPos, cameraPos);
				bool isFront = Vector3.Dot(camera.transform.forward, ownPos - cameraPos) >= 0;
				float actualDistance = isFront ? distance : distance / BackDistanceFactor;
	            if (UseLODBias) {
	                // For example, a range of 10 with CullRange 8 gives a cutoff of 80. A light 30
	                // units behind counts as 100 and goes off, but with lodBias 2 and factor 1 it
	                // counts as 50 and stays on.
	                actualDistance = Mathf.Lerp(actualDistance, actualDistance / QualitySettings.lodBias, LODBiasFactor);
	            }
	            float cullDistance = this.light.range * CullRange;
	            // Turn the light ON/OFF
	            enable = actualDistance < cullDistance;
	
				// A light at zero intensity is also switched off along with its halo.
				if (light.intensity <= 0)
				{
					light.enabled = false;
					if (halo != null)
						halo.enabled = false;
				}
				
				if (light.enabled != enable)
				{
					if (FadeLight)
					{
						if (fadeCoroutine != null)
							StopCoroutine("DoFade");
						// DoFade is started by name so that it can be stopped by name before a new
						// fade begins.
						fadeCoroutine = StartCoroutine("DoFade");
					}
					else
					{
						light.enabled = enable;
						if (halo != null)
							halo.enabled = enable;
					}
				}
			}
            float time = Random.Range(0.9f, 1.1f) / UpdateFPS;

            yield return new WaitForSeconds(time);
        }
    }
	
	IEnumerator DoFade()
	{
		var lerpSpeed = 0f;
		// The target is read once, when the fade starts. A later change to enable needs a new
		// DoFade.
		float targetValue = enable ? 1 : 0;
		currentValue = light.intensity / initialIntensity;
		while (Mathf.Abs(currentValue - targetValue) > 0.01f)
		{
			currentValue = Mathf.SmoothDamp(currentValue, targetValue, ref lerpSpeed, 0.2f);
			light.intensity = currentValue * initialIntensity;
			light.enabled = light.intensity > 0;
			if (halo != null)
				halo.enabled = light.enabled;
			yield return null;
		}
		// The loop ends within 0.01 of the target, so the intensity is snapped to the exact value.
		light.intensity = targetValue * initialIntensity;
		fadeCoroutine = null;
	}
	
}
