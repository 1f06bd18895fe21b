using System;

namespace Logic.RoomModifier {
	/// <summary>
	/// One entry of an enemy's division on death: Count enemies of EnemyId.
	/// </summary>
	[Serializable]
	public class SimpleEnemyDivision {
		public int Count = 1;
		public string EnemyId;
	}
}
