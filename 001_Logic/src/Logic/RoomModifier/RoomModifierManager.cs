/*
 * Defines the RoomModifier base, with a string Id, two threat multipliers defaulting to 1 and a
 * Start hook given the fight. It also holds a static registry that builds one shared instance of
 * every modifier. Callers look modifiers up by Id or draw one at random, and each draw favours the
 * modifiers picked least so far according to a count dictionary the caller owns. Because the
 * instances are shared, any field a modifier sets in Start lives on that single object.
 */
using Lorrevia.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Logic.RoomModifier {
	public abstract class RoomModifier {

		public abstract string Id { get; }

		public virtual float WaveThreatModifier { get { return 1f; } }

		public virtual float EnemyThreatModifier { get { return 1f; } }
		
		public abstract void Start(FightScript fightScript);
	}

	public class RoomModifierManager {

		static List<RoomModifier> roomModifierList;

		public RoomModifierManager() { }

		/// <summary>
		/// Scratch buffer reused by every GetRandomModifier call and cleared at its start.
		/// </summary>
		static List<RoomModifier> tempList = new List<RoomModifier>();

		public static List<RoomModifier> RoomModifier {
			get { return roomModifierList; }
		}

		/// <summary>
		/// Registration order is the list order that GetModifier and the random draw walk.
		/// </summary>
		static RoomModifierManager() {
			roomModifierList = new List<RoomModifier>();
			AddModifier(new BoostDamageSpell());
			AddModifier(new BoostDamageAlchemy());
			AddModifier(new BoostDamageStaff());
			AddModifier(new BoostDropRate());
			AddModifier(new ChampionEnemies());
			AddModifier(new FastEnemies());
			AddModifier(new ReducePlayerSpeed());
			AddModifier(new SlowEnemies());
			AddModifier(new SmallEnemies());
			AddModifier(new BigEnemies());
			AddModifier(new SpawnCarrots());
			AddModifier(new ToughEnemies());
			AddModifier(new WeakEnemies());
			AddModifier(new WeakEnemies2());
			AddModifier(new InvisibleEnemies());
			AddModifier(new BoostPlayerAttackRate());
			AddModifier(new BoostPlayerAttackRate2());
			AddModifier(new ReducePlayerAttackRate());
			AddModifier(new ReducePlayerAttackRate2());
			AddModifier(new SpawnDoubles());
			AddModifier(new MaxManaShield());
			AddModifier(new ExtraExperience());
			AddModifier(new CheapManaAlchemy());
			AddModifier(new CheapManaSpell());
			AddModifier(new CheapManaStaff());
			AddModifier(new Fireworks());
			AddModifier(new ShockOnDeath());
			AddModifier(new WandChallenge());
			AddModifier(new ExperienceLowDamage());
			AddModifier(new TeaParty());
			AddModifier(new Prohibition());
			AddModifier(new ManaDrain());
			AddModifier(new PoisonCloudOnDeath());
			AddModifier(new TinyBigEnemies());
			AddModifier(new Necromancy());
			AddModifier(new Fragile());
			AddModifier(new Juggernaut());
			AddModifier(new SixthSense());
			AddModifier(new Numb());
			AddModifier(new Nostalgia());
			AddModifier(new GiantEnemies());
			AddModifier(new LightsOut());
			AddModifier(new Slippery());
			AddModifier(new Hiccups());
			AddModifier(new AttackOnlyOnJump());
			AddModifier(new MoveOnlyOnJump());
			AddModifier(new NextGen());
		}

		static void AddModifier(RoomModifier modifier) {
			roomModifierList.Add(modifier);
		}

		/// <summary>
		/// Linear search by Id; returns the first match, or null when no modifier has that Id.
		/// </summary>
		public static RoomModifier GetModifier(string id) {
			foreach(var p in roomModifierList) {
				if(p.Id == id) {
					return p;
				}
			}
			return null;
		}

		/// <summary>
		/// Draws from the modifiers with the fewest recorded picks and records the pick in the
		/// caller's dictionary. Example: with A=2, B=1 and C missing, the minimum is 0, so only C
		/// can be drawn; afterwards C=1, so B and C are the candidates and A waits until they catch
		/// up.
		/// </summary>
		public static RoomModifier GetRandomModifier(Dictionary<RoomModifier, int> spawnedModifiers, FastRandom random) {


			tempList.Clear();

			int min = int.MaxValue;
			foreach(var p in roomModifierList) {
				int spawns;
				// A missing key leaves spawns at 0, so modifiers never spawned count as zero and
				// always belong to the lowest group.
				spawnedModifiers.TryGetValue(p, out spawns);
				min = Math.Min(spawns, min);
			}

			// The second pass keeps exactly the modifiers whose count equals the minimum found
			// above.
			foreach(var m in roomModifierList) {
				int spawns;
				spawnedModifiers.TryGetValue(m, out spawns);

				if(spawns <= min) {
					tempList.Add(m);
				}
			}

			var result = random.PickOne(tempList);

			int resultSpawns = 0;
			// The first pick adds the key at 1; later picks raise the stored count by one.
			if(!spawnedModifiers.TryGetValue(result, out resultSpawns)) {
				spawnedModifiers.Add(result, 1);
			} else {
				spawnedModifiers[result] = resultSpawns+1;
			}

			return result;
		}
	}
}
