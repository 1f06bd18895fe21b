/*
 * Loops the attached AudioSource with a fade-in, a fade-out for one-shot particle effects, and
 * culling by distance to the scene's listener. Awake stores the Inspector volume and silences the
 * source. Start finds the listener and works out when a non-looping particle system's fade-out
 * should begin. OnEnable starts playback after a random real-time delay through PlayDelayed. That
 * launches taskUpdate, which polls distance, sets the volume and stops or restarts the source
 * until OnDisable stops everything.
 */
using UnityEngine;
using System.Collections;
using Lorrevia;
using Lorrevia.Utils;
using Config;

[RequireComponent(typeof(AudioSource))]
public class AudioLoopHelper : MonoBehaviour
{
	float fadeStart;
	float targetVolume;
	float globalVolume;
	float maxDistSq;
	Transform listenerTransform;
	bool hasListenerTransform;
	bool isStereo;
	
	public bool IgnoreTimescale;
	[Range(0, 0.5f)]
	public float PitchVariation = 0.15f;
	[Range(0.1f, 5f)]
	public float FadeTime = 1f;
	
	float aliveTime = -1f;
	
	void Awake()
	{
		// The Inspector volume becomes the fade target, and the source starts silent so the first
		// poll fades up from zero.
		targetVolume = audio.volume;
		audio.volume = 0;
		audio.Stop();
		
		// Clips with more than one channel skip distance culling in taskUpdate.
		isStereo = audio.clip.channels > 1;
		maxDistSq = audio.maxDistance * audio.maxDistance;
	}
	
	void Start()
	{
		foreach (var cam in Camera.allCameras)
		{
			var listener = cam.GetComponent<AudioListener>();
			if (listener != null)
			{
				listenerTransform = listener.transform;
				break;
			}
		}
		// Without a listener, distSq stays 0 in taskUpdate, so the sound counts as always in
		// range.
		hasListenerTransform = listenerTransform != null;	
		audio.loop = true;
		audio.playOnAwake = false;
		audio.bypassEffects = true;
		audio.bypassListenerEffects = false;
		audio.bypassReverbZones = true;
		audio.ignoreListenerPause = true;
		
		audio.pitch = Random.Range(1 - PitchVariation, 1 + PitchVariation);
		
		if (particleSystem != null && !particleSystem.loop)
		{
			// This is the elapsed time at which the fade-out starts, so the volume reaches zero
			// when the last particle dies. For example, duration 2, startLifetime 1 and FadeTime 1
			// give 2, and the fade runs from 2 s to 3 s. A looping system keeps -1, which disables
			// the fade-out.
			aliveTime = particleSystem.duration + particleSystem.startLifetime - FadeTime;
		}
	}
	
	void OnEnable()
	{
		// The sound-volume setting is applied by hand only when the source ignores the listener
		// volume.
		if (audio.ignoreListenerVolume)
			globalVolume = GameConfig.SoundVolume;
		else
			globalVolume = 1f;
		if (!audio.isPlaying)
		{
			audio.volume = 0f;

			// A random 0–1 s real-time delay keeps many loops from starting in step.
			StartCoroutine(PlayDelayed(Random.Range(0f, 1f)));
		}
	}

	IEnumerator PlayDelayed(float delay)
	{
		var wait = Coroutines.WaitForRealSeconds(delay);
		while (wait.MoveNext()) yield return wait.Current;
		audio.Play();
		StartCoroutine(taskUpdate());
	}

	void OnDisable()
	{
		StopAllCoroutines();
		audio.Stop();
	}	

	IEnumerator taskUpdate()
	{
		yield return new WaitForSeconds(Random.Range(0, 0.1f));

		// The fade clock starts once per enable, after a short random offset.
		fadeStart = IgnoreTimescale ? Time.realtimeSinceStartup : Time.time;
		
		while (true)
		{
			float distSq = 0; 
			if (hasListenerTransform)
				distSq = (listenerTransform.position - transform.position).sqrMagnitude;

			if (distSq <= maxDistSq || isStereo)
			{
				var elapsed = (IgnoreTimescale ? Time.realtimeSinceStartup : Time.time) - fadeStart;
				
				float vol = 0;
				if (aliveTime > 0 && elapsed >= aliveTime)
				{
					var delta = (elapsed - aliveTime) / FadeTime;
					vol = Mathf.Lerp(0, targetVolume, 1f - Mathf.Clamp01(delta));
				}
				else
				{
					var delta = elapsed / FadeTime;
					vol = Mathf.Lerp(0, targetVolume, Mathf.Clamp01(delta));
				}

				if (!audio.isPlaying)
				{
					audio.volume = 0;
					audio.Play();
				}
				else
				{
					// Clamping timeScale turns the sound down in slow motion and mutes it while
					// paused, unless IgnoreTimescale is set.
					audio.volume = vol * (IgnoreTimescale ? 1f : Mathf.Clamp01(Time.timeScale)) * globalVolume;
				}
			}	
			else if (audio.isPlaying || globalVolume <= 0f)
			{
				audio.volume = 0;
				audio.Stop();
			}

			// Polling runs at 1/30 s near the source and stretches to 0.2 s at maxDistance. At
			// half the distance, the ratio is 0.25, which gives 0.075 s.
			var lerp = Mathf.Clamp01(distSq / maxDistSq);
			var wait = Coroutines.WaitForRealSeconds(Mathf.Lerp(0.033333335f, 0.2f, lerp));
			while (wait.MoveNext()) yield return wait.Current;
		}
	}
}
