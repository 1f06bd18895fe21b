/*
 * Base for one fight in a room. Subclasses start and end the fight, track living enemies and
 * accept extra enemies, and report spawns and completion through the events. Init supplies the
 * room that Room returns.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class FightScript : MonoBehaviour {
	public enum FightTypes {
		Wave, Obelisk, Scavenge, Boss
	}


	public event System.Action<FightScript> OnClear;
	public event System.Action<EnemyBehaviour, bool> OnEnemySpawned;

	protected RoomScript currentRoom;




	public abstract FightTypes FightType { get; }
	public RoomScript Room { get { return currentRoom; } }
	public abstract bool IsPlaying { get; }


	public void Init(RoomScript room) {
		currentRoom = room;
	}

	public abstract GameObject AddExtraEnemy(GameObject enemyObject);

	public abstract void StartFight();

	public abstract void EndFight();

	/// <summary>
	/// The null check avoids an exception when no handler is subscribed.
	/// </summary>
	protected void InvokeClear() {
		if (OnClear != null)
			OnClear(this);
	}

	protected void InvokeEnemySpawned(EnemyBehaviour enemy, bool isExtraEnemy) {
		if (OnEnemySpawned != null)
			OnEnemySpawned(enemy, isExtraEnemy);
	}

	public abstract List<GameObject> EnemiesAlive { get; }
}
