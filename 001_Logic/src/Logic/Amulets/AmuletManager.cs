using System;
using System.Collections.Generic;
using Lorrevia.Utils;

namespace Logic.Amulets
{
	/// <summary>
	/// Static registry of every amulet. Registration order is list order, which is the candidate
	/// order for random picks.
	/// </summary>
	public class AmuletManager
	{
		private static List<Amulet> amuletList;

		static AmuletManager()
		{
			amuletList = new List<Amulet>();
			AddAmulet(new Amazon());
			AddAmulet(new Cheetah());
			AddAmulet(new Energy());
			AddAmulet(new Erudite());
			AddAmulet(new Golden());
			AddAmulet(new Healing());
			AddAmulet(new Magnetic());
			AddAmulet(new Protection());
			AddAmulet(new Regeneration());
			AddAmulet(new Sage());
			AddAmulet(new Tiger());
			AddAmulet(new Freeze());
			AddAmulet(new LightningRay());
			AddAmulet(new PoisonCloud());
			AddAmulet(new Shockwave());
			AddAmulet(new Slowdown());
			AddAmulet(new ManaSurge());
		}

		public static List<Amulet> Amulets
		{
			get
			{
				return amuletList;
			}
		}

		private static void AddAmulet(Amulet perk)
		{
			amuletList.Add(perk);
		}

		/// <summary>
		/// Linear search by Id. Returns null when no amulet matches.
		/// </summary>
		public static Amulet GetAmulet(string id)
		{
			foreach (Amulet amulet in amuletList)
			{
				if (amulet.Id == id)
				{
					return amulet;
				}
			}
			return null;
		}

		/// <summary>
		/// Picks randomly among the unlocked amulets that have spawned the fewest times, then
		/// increments that amulet's count in spawnedAmulets. A missing entry counts as 0. Example:
		/// A=2, B=1, C=0 picks C. unlockData is not read when ignoreUnlockManager is true.
		/// </summary>
		public static Amulet GetRandomAmulet(UnlockManager unlockData, bool ignoreUnlockManager, Dictionary<Amulet, int> spawnedAmulets, FastRandom random)
		{
			List<Amulet> list = new List<Amulet>(amuletList.Count);
			// Starts at int.MaxValue and drops to the lowest spawn count among the candidates.
			int num = 2147483647;
			foreach (Amulet amulet in amuletList)
			{
				if (ignoreUnlockManager || unlockData.IsUnlocked(amulet.Id))
				{
					list.Add(amulet);
					int num2;
					spawnedAmulets.TryGetValue(amulet, out num2);
					num = Math.Min(num2, num);
				}
			}
			for (int i = list.Count - 1; i >= 0; i--)
			{
				Amulet key = list[i];
				int num3;
				spawnedAmulets.TryGetValue(key, out num3);
				if (num < num3)
				{
					list.RemoveAt(i);
				}
			}
			if (list.Count == 0)
			{
				return null;
			}
			Amulet amulet2 = random.PickOne(list);
			int num4 = 0;
			if (!spawnedAmulets.TryGetValue(amulet2, out num4))
			{
				spawnedAmulets.Add(amulet2, 1);
			}
			else
			{
				spawnedAmulets[amulet2] = num4 + 1;
			}
			return amulet2;
		}
	}
}
