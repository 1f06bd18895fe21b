/*
 * A static registry of 17 amulets, built once in the static constructor. It offers lookup by id
 * and a balanced random pick that spreads spawns evenly across unlocked amulets.
 */
using System;
using System.Collections.Generic;
using Lorrevia.Utils;

namespace Logic.Amulets
{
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

		private static void AddAmulet(Amulet amulet)
		{
			amuletList.Add(amulet);
		}

		/// <summary>
		/// Linear search that returns the first amulet with a matching id, or null.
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
		/// Keeps only unlocked candidates with the fewest recorded spawns, picks one and bumps its
		/// count. When ignoreUnlockManager is set, every amulet is a candidate and unlockData is
		/// never read. A missing entry counts as 0, so counts A=1, B=0, C=0 leave B or C. Returns
		/// null if nothing is unlocked.
		/// </summary>
		public static Amulet GetRandomAmulet(UnlockManager unlockData, bool ignoreUnlockManager, Dictionary<Amulet, int> spawnedAmulets, FastRandom random)
		{
			List<Amulet> candidates = new List<Amulet>(amuletList.Count);
			int fewestSpawns = int.MaxValue;
			foreach (Amulet amulet in amuletList)
			{
				if (ignoreUnlockManager || unlockData.IsUnlocked(amulet.Id))
				{
					candidates.Add(amulet);
					int spawns;
					spawnedAmulets.TryGetValue(amulet, out spawns);
					fewestSpawns = Math.Min(spawns, fewestSpawns);
				}
			}
			for (int i = candidates.Count - 1; i >= 0; i--)
			{
				Amulet candidate = candidates[i];
				int spawns;
				spawnedAmulets.TryGetValue(candidate, out spawns);
				if (fewestSpawns < spawns)
				{
					candidates.RemoveAt(i);
				}
			}
			if (candidates.Count == 0)
			{
				return null;
			}
			Amulet picked = random.PickOne(candidates);
			int pickedSpawns = 0;
			// A first spawn adds the entry at 1.
			if (!spawnedAmulets.TryGetValue(picked, out pickedSpawns))
			{
				spawnedAmulets.Add(picked, 1);
			}
			else
			{
				spawnedAmulets[picked] = pickedSpawns + 1;
			}
			return picked;
		}
	}
}
