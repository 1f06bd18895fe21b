using UnityEngine;

namespace Logic.Animation.Blend
{
	/// <summary>
	/// The enemy's animation component; the game over screen disables it on the enemy it shows.
	/// </summary>
	public class EnemyAnimation : MonoBehaviour
	{
	}
}
