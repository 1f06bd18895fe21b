/*
 * Registry and picker for shrine effects. The static constructor creates one instance of each
 * effect and files it in a flat list and under its category. GetEffect looks an effect up by Id.
 * GetRandomEffect draws one available effect from a category, favouring the least-drawn ones
 * according to the caller's count dictionary, and then updates that count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorrevia.Utils;

namespace Logic.Shrine
{
	public class ShrineManager
	{
		/// <summary>
		/// Every registered effect in registration order; GetEffect scans it front to back.
		/// </summary>
		static List<ShrineEffect> shrineEffects;
		/// <summary>
		/// The same instances grouped by ShrineCategory. A category gets a list only once an effect
		/// of that category is added.
		/// </summary>
		static Dictionary<ShrineEffectCategories, List<ShrineEffect>> shrineCategories;
		/// <summary>
		/// Scratch list reused by GetRandomEffect and cleared at the start of each call, so its
		/// contents never outlive one draw.
		/// </summary>
		static List<ShrineEffect> tempList = new List<ShrineEffect>();
		/// <summary>
		/// Runs once before the class is first used. Both collections are built before the
		/// AddShrine calls because each call writes to them.
		/// </summary>
		static ShrineManager()
		{
			shrineEffects = new List<ShrineEffect>();
			shrineCategories = new Dictionary<ShrineEffectCategories, List<ShrineEffect>>();
            AddShrine(new Amulet());
            AddShrine(new BoostSpeed());
            AddShrine(new Contemplation());
            AddShrine(new Experience());
            AddShrine(new ExtraArmor());
            AddShrine(new FullyChargeAmulet());
            AddShrine(new GodsGift());
            AddShrine(new GodsPunishment());
            AddShrine(new HideMap());
            AddShrine(new IncreaseManaPool());
            AddShrine(new IncreaseMaxHealth());
            AddShrine(new InfiniteManaUntilHit());
            AddShrine(new LevelUp());
            AddShrine(new LoseExperience());
            AddShrine(new LoseHalfLife());
            AddShrine(new LoseMaxHealth());
            AddShrine(new RecoverMana());
            AddShrine(new Relax());
            AddShrine(new Rest());
            AddShrine(new RevealMap());
            AddShrine(new ReduceSpeed());
            AddShrine(new IncreaseAttackRate());
            AddShrine(new ReduceAttackRate());
            AddShrine(new ReduceDropHealth());
            AddShrine(new IncreaseDropHealth());
            AddShrine(new IncreaseDropExperience());
            AddShrine(new ReduceDropExperience());
            AddShrine(new ReduceSpellManaUsage());
            AddShrine(new ReduceAlchemyManaUsage());
            AddShrine(new ReduceStaffManaUsage());
            AddShrine(new IncreaseAlchemyManaUsage());
            AddShrine(new IncreaseSpellManaUsage());
            AddShrine(new IncreaseStaffManaUsage());
            AddShrine(new LevelUpAndReduceExperience());
            AddShrine(new CombatInfiniteMana());
            AddShrine(new Nothing());
            AddShrine(new Shuffle());
            AddShrine(new RevealSecretRoom());
            AddShrine(new RelockRooms());
            AddShrine(new CombatWandDamage());
            AddShrine(new CombatReduceDamage());
            AddShrine(new IncreaseAttackRateReduceDamage());
            AddShrine(new LoseAmulet());
            AddShrine(new IncreaseDamageIncreaseManaUsage());
            AddShrine(new CombatManaDamage());
            AddShrine(new CombatNoDrops());
            AddShrine(new CombatDrops());
            AddShrine(new IncreaseSpellManaUsageAndPool());
            AddShrine(new IncreaseStaffManaUsageAndPool());
            AddShrine(new IncreaseAlchemyManaUsageAndPool());
            AddShrine(new CombatReceivedDamage());
            AddShrine(new CombatDropsVolatile());
            AddShrine(new CombatManaFromDamage());
            AddShrine(new ReceiveDamageForMana());
            AddShrine(new IncreaseExperienceAndDamage());
            AddShrine(new ReduceSpellManaUsage2());
            AddShrine(new ReduceStaffManaUsage2());
            AddShrine(new ReduceAlchemyManaUsage2());
            AddShrine(new DecreaseEnemySpeed());
            AddShrine(new IncreaseEnemySpeed());
            AddShrine(new ChangeWeaponTypes());
            AddShrine(new IncreasePerkUpgradeCount());
            AddShrine(new ReducePerkUpgradeCount());
            AddShrine(new JumpOnHurt());
            AddShrine(new IncreasePerksPerLevelUp());
            AddShrine(new DecreasePerksPerLevelUp());
		}

        /// <summary>
        /// Returns the live list, not a copy, so changes made by callers alter the registry.
        /// </summary>
        public static List<ShrineEffect> Effects { get { return shrineEffects; } }

        /// <summary>
        /// Adds the effect to the flat list, then to its category list, and creates that list the
        /// first time a category is seen.
        /// </summary>
        static void AddShrine(ShrineEffect perk)
        {
            shrineEffects.Add(perk);
            List<ShrineEffect> ll;
            if (!shrineCategories.TryGetValue(perk.ShrineCategory, out ll))
            {
                ll = new List<ShrineEffect>();
                shrineCategories.Add(perk.ShrineCategory, ll);
            }
            ll.Add(perk);
        }

        /// <summary>
        /// Linear search by Id. If two effects shared an Id the first registered would win, and
        /// null is returned when none match.
        /// </summary>
        public static ShrineEffect GetEffect(string id)
        {
            foreach (ShrineEffect perkEntry in shrineEffects)
            {
                if (perkEntry.Id == id)
                    return perkEntry;
            }
            return null;
        }

        /// <summary>
        /// spawnedShrines maps each effect to how many times it has been drawn. Only effects in the
        /// category whose IsAvailable is true are candidates.
        /// </summary>
        public static ShrineEffect GetRandomEffect(ShrineEffectCategories category, Dictionary<ShrineEffect, int> spawnedShrines, FastRandom random)
        {
            tempList.Clear();

            List<ShrineEffect> ll;
            shrineCategories.TryGetValue(category, out ll);

            int minSpawned = int.MaxValue;
            foreach (ShrineEffect perk in ll)
            {
                if (perk.IsAvailable)
                {
                    int spCount;
                    // A missing key leaves spCount at 0, so effects that have never been drawn
                    // count as 0.
                    spawnedShrines.TryGetValue(perk, out spCount);
                    minSpawned = Math.Min(spCount, minSpawned);
                    tempList.Add(perk);
                }
            }

            // Drops candidates drawn more often than the least-drawn one. It goes backwards so
            // RemoveAt does not shift entries still to be visited. Example: if A was drawn once
            // and B and C never, the minimum is 0, A is removed, and the pick is between B and C.
            for (int i = tempList.Count - 1; i >= 0; i--)
            {
                ShrineEffect p = tempList[i];
                int spCount;
                spawnedShrines.TryGetValue(p, out spCount);
                if (minSpawned < spCount)
                    tempList.RemoveAt(i);
            }

            // The count is bumped after the pick: a first draw stores 1, and later draws add one
            // to the stored value.
            ShrineEffect effect = random.PickOne(tempList);
            int v = 0;
            if (!spawnedShrines.TryGetValue(effect, out v))
            {
                spawnedShrines.Add(effect, 1);
            }
            else
            {
                spawnedShrines[effect] = v + 1;
            }
            return effect;
        }
	}
}
