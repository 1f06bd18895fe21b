using UnityEngine;

namespace Logic.Animation.Blend
{
	/// <summary>
	/// Plays the enemy's animation clips: the move clip while it moves, the prepare and attack
	/// clips with its attacks and the die clip on death.
	/// </summary>
	public class EnemyAnimation : MonoBehaviour
	{
		public string MoveClip = "Move";
		public string PrepareClip = "Prepare";
		public string AttackClip = "Attack";
		public string DieClip = "Die";

		private EnemyBehaviour enemy;
		private string currentClip;

		void Start()
		{
			enemy = GetComponentInParent<EnemyBehaviour>();
			foreach (var attack in enemy.GetComponents<EnemyAttackBehaviour>())
			{
				attack.OnPrepare += () => Play(PrepareClip);
				attack.OnAttack += () => Play(AttackClip);
			}
			enemy.OnDie += (e, suicide) => Play(DieClip);
		}

		void Update()
		{
			if (enemy.State == EnemyBehaviour.EnemyState.Alive && enemy.CurrentMove != null)
				Play(MoveClip);
		}

		private void Play(string clip)
		{
			if (clip == currentClip || animation == null)
				return;
			currentClip = clip;
			animation.Play(clip);
		}
	}
}
