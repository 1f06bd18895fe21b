/*
 * Crossfades music between two child AudioSources. channels[0] is the main channel fading in and
 * the other is the alternate fading out. Play swaps them so the old song becomes the alternate,
 * then restarts the fade clock. Update runs on real time and sets both volumes from the fade
 * progress and a global volume that eases toward the music setting. When the alternate fades out,
 * its sample position is kept and the next Play starts from it.
 */
using UnityEngine;
using Lorrevia.Utils;

public class JukeboxScript : MonoBehaviour
{

	static JukeboxScript instance;

	public static JukeboxScript Instance
	{
		get { return instance; }
	}

	[Range(0.1f, 10f)]
	public float FadeTime = 2f;
	
	float globalVolumeMultiplier = 0.8f;
	
	GameObject[] channels;
	
	AudioSource MainChannel { get { return channels[0].audio; } }
	AudioSource AltChannel { get { return channels[channels.Length - 1].audio; } }
	
	float fadeStart;
	float globalVolume;
	float lastRealTime;
	int lastAltSamples;
	
	public AudioClip StartingSong;

	public float Volume
	{
		get
		{
			return globalVolumeMultiplier;
		}
		set
		{
			globalVolumeMultiplier = Mathf.Clamp01(value);
		}
	}
	
	public bool IsPlaying
	{
		get { return MainChannel.isPlaying; }
	}

	void Awake ()
	{
		// Both channels play 2D-like with top priority and ignore the listener volume, so only
		// globalVolume scales them.
		channels = new GameObject[2];
		for (int i = 0; i < channels.Length; i++)
		{
			GameObject go = new GameObject("Channel" + i);
			go.tag = gameObject.tag;
			go.layer = gameObject.layer;
			go.transform.parent = transform;
			
			go.AddComponent<AudioSource>();
			go.audio.bypassEffects = true;
			go.audio.bypassListenerEffects = true;
			go.audio.bypassReverbZones = true;
			go.audio.ignoreListenerPause = true;
			go.audio.ignoreListenerVolume = true;
			go.audio.maxDistance = 1;
			go.audio.loop = true;
			go.audio.priority = 0;
			go.audio.playOnAwake = false;
			
			channels[i] = go;
		}
		// The most recently awakened jukebox replaces Instance.
		instance = this;
		globalVolume = Config.GameConfig.MusicVolume * globalVolumeMultiplier;
	}
	
	void Start ()
	{
		if (StartingSong != null)
		{
			Play(StartingSong);
		}
		lastRealTime = Time.realtimeSinceStartup;
	}
	
	public void ForcePlay(string resource)
	{
		lastAltSamples = 0;
		var clip = Resources.Load<AudioClip>(resource);
		// Only multichannel clips are accepted here. Moving fadeStart back by FadeTime makes the
		// fade progress 1 at once, so the clip plays at full volume with no fade.
		if (clip != null && clip.channels > 1)
		{
			ForceStop();
			MainChannel.clip = clip;
			MainChannel.volume = 1;
			fadeStart = Time.realtimeSinceStartup - FadeTime;
			MainChannel.Play();
		}
	}
	
	private void swapChannels()
	{
		var altChannel = channels[1];
		channels[1] = channels[0];
		channels[0] = altChannel;
	}

	public void Play(AudioClip clip)
	{
		// On the first Play the main channel is empty and is used without swapping.
		if (MainChannel.clip != null)
		{
			swapChannels ();
		}
		if (MainChannel.clip != clip)
		{
			MainChannel.clip = clip;
		}
		MainChannel.volume = 0;
		// The song resumes where the faded-out channel stopped, or at 0 after a reset.
		MainChannel.timeSamples = lastAltSamples;
		fadeStart = Time.realtimeSinceStartup;
		MainChannel.Play();
	}
	
	public void Play(string resource, bool rewindAudio)
	{
		lastAltSamples = 0;
		Play(resource);
	}
	
	public void Play(string resource)
	{
		var clip = Resources.Load<AudioClip>(resource);
		if (clip != null)
			Play(clip);
	}
	
	public void ForceStop()
	{
		foreach (var c in channels)
			c.audio.Stop();
	}
	
	public void Stop()
	{
		AltChannel.Stop();
		AltChannel.clip = null;
		// The current song becomes the alternate and fades out, and the main channel is left
		// without a clip.
		swapChannels();
		fadeStart = Time.realtimeSinceStartup;
	}
	
	public void Resume()
	{
		if (MainChannel.clip != null)
			MainChannel.Play();
		if (AltChannel.clip != null)
			AltChannel.Play();
	}
	
	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	void Update ()
	{
		var deltaTime = Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;

		// The volume eases at a rate of 4 per second. At 60 fps it moves about 6.7% of the gap
		// each frame.
		globalVolume = Mathf.Lerp(globalVolume, Config.GameConfig.MusicVolume * globalVolumeMultiplier, Mathf.Clamp01(deltaTime * 4));
		
		// Once the alternate is silent, its position is kept for the next Play and it is stopped.
		if (AltChannel.clip != null && AltChannel.volume <= 0 && AltChannel.isPlaying)
		{
			lastAltSamples = AltChannel.timeSamples;
			AltChannel.Stop();
		}

		// With FadeTime 2, one second after Play gives t 0.5, so each channel plays at half of
		// globalVolume.
		var t = Mathf.Clamp01((Time.realtimeSinceStartup - fadeStart) / FadeTime);

		MainChannel.volume = Mathf.Lerp(0, 1, t) * globalVolume;
		AltChannel.volume = (1f - t) * globalVolume;
	}
}
