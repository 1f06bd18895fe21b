// Stand-in for the engine: audio clips, sources and the listener (playback state follows the clock; nothing is heard).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; set; } = 1f;
		public int channels { get; set; } = 2;
		public int frequency { get; set; } = 44100;

	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public sealed class AudioSource : Behaviour
	{
		[System.NonSerialized]
		private bool playing;
		[System.NonSerialized]
		private float startTime;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public float pan { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public int priority { get; set; } = 128;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float dopplerLevel { get; set; } = 1f;
		public AudioRolloffMode rolloffMode { get; set; }
		public bool bypassEffects { get; set; }
		public bool bypassListenerEffects { get; set; }
		public bool bypassReverbZones { get; set; }
		public bool ignoreListenerPause { get; set; }
		public bool ignoreListenerVolume { get; set; }

		// Seconds of the clip played since Play (negative while a delay runs).
		private float Elapsed
		{
			get { return (Time.realtimeSinceStartup - startTime) * System.Math.Abs(pitch); }
		}

		public bool isPlaying
		{
			get
			{
				if (!playing)
					return false;
				if (!loop && clip != null && Elapsed >= clip.length)
					playing = false;
				return playing;
			}
		}

		public int timeSamples
		{
			get
			{
				if (!isPlaying || clip == null || clip.length <= 0f)
					return 0;
				float t = Mathf.Max(0f, Elapsed);
				return (int)(Mathf.Repeat(t, clip.length) * clip.frequency);
			}
			set
			{
				if (clip != null)
					startTime = Time.realtimeSinceStartup - (float)value / clip.frequency / Mathf.Max(0.01f, System.Math.Abs(pitch));
			}
		}

		public void Play()
		{
			PlayDelayed(0f);
		}

		public void PlayDelayed(float delay)
		{
			if (clip == null)
				return;
			playing = true;
			startTime = Time.realtimeSinceStartup + delay;
		}

		/// <summary>
		/// Does nothing in this stub and leaves isPlaying as it was; Unity plays the clip once over
		/// whatever is playing.
		/// </summary>
		public void PlayOneShot(AudioClip clip)
		{
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
