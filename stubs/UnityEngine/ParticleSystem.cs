// Stand-in for the engine: ParticleSystem (holds its settings; Play and Stop set state; nothing is emitted).
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public Color startColor { get; set; } = Color.white;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float emissionRate { get; set; } = 10f;
		[field: System.NonSerialized]
		public bool isPlaying { get; private set; }

		// Like the engine, Play and Stop include the systems in the children.
		public void Play()
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
				p.isPlaying = true;
		}

		public void Stop()
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
				p.isPlaying = false;
		}
	}
}
