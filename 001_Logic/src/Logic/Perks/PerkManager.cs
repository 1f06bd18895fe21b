/*
 * Central registry of perk objects. A static constructor creates one instance per perk class and
 * files each one both in a flat list and in a list keyed by its PerkCategory. GetPerk resolves an
 * Id against the flat list. The two PickPerks overloads draw candidates from one category,
 * dropping any in the ignore list and, unless told to bypass the check, any the unlock data
 * reports as locked. All state is static, so every PerkManager instance sees the same registry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Lorrevia.Utils;
using Logic;

namespace Logic.Perks
{
    public class PerkManager
    {
        /// <summary>
        /// Every registered perk in registration order; GetPerk searches it from front to back.
        /// </summary>
        static List<Perk> perksList;
        /// <summary>
        /// Perks grouped by category; a category only gets a key once a perk of that category is
        /// added, so a category with no perks has no key at all.
        /// </summary>
        static Dictionary<PerkCategories, List<Perk>> perkCategories;

        public PerkManager()
        {
        }

        /// <summary>
        /// C# runs this once, before the first use of any static member, so the lists are filled
        /// before Perks, GetPerk or PickPerks read them. The order fixes the order of Perks, the
        /// order within each category list, and which perk GetPerk returns if two share an Id.
        /// </summary>
        static PerkManager()
        {
            perksList = new List<Perk>();
            perkCategories = new Dictionary<PerkCategories, List<Perk>>();

            AddPerk(new Haste());
            AddPerk(new Scholar());
            AddPerk(new Druid());
            AddPerk(new Warlock());
            AddPerk(new LifeAwareness());
            AddPerk(new Amnesia());
            AddPerk(new WhiteOrb());
            AddPerk(new Enraged());
            AddPerk(new Bookworm());
            AddPerk(new HighStakes());
            AddPerk(new AlchemyPouch());
            AddPerk(new StaffScavenger());
            AddPerk(new SpellCollector());
            AddPerk(new DeathPact());
            AddPerk(new Cleansing());
            AddPerk(new ThickSkin());
            AddPerk(new Bloodlust());
            AddPerk(new StaffMastery());
            AddPerk(new AlchemyMastery());
            AddPerk(new SpellMastery());
            AddPerk(new WandMastery());
            AddPerk(new Telekinetic());
            AddPerk(new MirrorOfFate());
            AddPerk(new Scavenger());
            AddPerk(new Solstice());
            AddPerk(new UnlimitedPower());
            AddPerk(new Heretic());
            AddPerk(new InnerWisdom());
            AddPerk(new Transmutation());
            AddPerk(new Curiosity());
            AddPerk(new Trickster());
            AddPerk(new BlackOrb());
            AddPerk(new Talented());
            AddPerk(new Trader());
            AddPerk(new WandLink());
            AddPerk(new Meditation());
            AddPerk(new UnnaturalStrength());
            AddPerk(new Specialist());
            AddPerk(new Lightweight());
            AddPerk(new Obliterator());
            AddPerk(new Avarice());
            AddPerk(new ManaFocus());
            AddPerk(new Curse());
            AddPerk(new IgnoreWounds());
            AddPerk(new Sacrifice());
            AddPerk(new ManaShield());
            AddPerk(new TalentedSpellcaster());
            AddPerk(new TalentedAlchemist());
            AddPerk(new TalentedStaffWielder());
            AddPerk(new Brute());
            AddPerk(new Healer());
            AddPerk(new Overload());
            AddPerk(new Warcry());
            AddPerk(new Vigilant());
            AddPerk(new BloodRites());
            AddPerk(new Regeneration());
            AddPerk(new Shuffle());
            AddPerk(new Persistence());
            AddPerk(new Volatile());
            AddPerk(new SafePath());
            AddPerk(new Brawler());
            AddPerk(new ManaSteal());
            AddPerk(new StaffAffinity());
            AddPerk(new SpellAffinity());
            AddPerk(new AlchemyAffinity());
            AddPerk(new Turtle());
            AddPerk(new ArcaneSummon());
            AddPerk(new Channeling());
            AddPerk(new ManaBurst());
            AddPerk(new StaffProficiency());
            AddPerk(new SpellProficiency());
            AddPerk(new AlchemyProficiency());
            AddPerk(new MasterOfTheArts());
            AddPerk(new VitalEnergy());
            AddPerk(new SleightOfHand());
            AddPerk(new MagicMissile());
            AddPerk(new Revenge());
            AddPerk(new ExpShield());
            AddPerk(new HurtShield());
            AddPerk(new MagicPulse());
            AddPerk(new PoisonAura());
            AddPerk(new Hero());
            AddPerk(new ScaredyCat());
            AddPerk(new Berserk());
            AddPerk(new Elder());
            AddPerk(new Sprinter());
            AddPerk(new Sensitivity());
            AddPerk(new WreckingBall());
            AddPerk(new Alternative());
            AddPerk(new Highlander());
            AddPerk(new LoanShark());
            AddPerk(new Erudite());
            AddPerk(new Oracle());
            AddPerk(new Equalizer());
            AddPerk(new MagicBinding());
            AddPerk(new Surprise());
            AddPerk(new Torture());
            AddPerk(new Fury());
            AddPerk(new WandShock());
            AddPerk(new Consumption());
            AddPerk(new Bunnyhopper());
            AddPerk(new Confidence());
            AddPerk(new Bastion());
            AddPerk(new Stockpile());
            AddPerk(new StrangeWorld());
            AddPerk(new DarkPact());
            AddPerk(new WandPowerUp());
            AddPerk(new DarkForge());
            AddPerk(new MagicAbsorption());
            AddPerk(new Nimble());
        }

        /// <summary>
        /// Returns the live list itself rather than a copy, so any change a caller makes alters the
        /// registry.
        /// </summary>
        public static List<Perk> Perks
        {
            get { return perksList; }
        }

        /// <summary>
        /// Creates a category's list the first time that category appears, so each perk ends up in
        /// perksList and in exactly one category list.
        /// </summary>
        static void AddPerk(Perk perk)
        {
            perksList.Add(perk);
            List<Perk> list;
            if(!perkCategories.TryGetValue(perk.PerkCategory, out list))
            {
                list = new List<Perk>();
                perkCategories.Add(perk.PerkCategory, list);
            }
            list.Add(perk);
        }

        /// <summary>
        /// Linear search that compares Id strings with ==, returning the first registered match or
        /// null when none matches.
        /// </summary>
        public static Perk GetPerk(string id)
        {
            foreach (Perk perk in perksList)
            {
                if (perk.Id == id)
                    return perk;
            }
            return null;
        }

        /// <summary>
        /// Collects the eligible perks of one category, then leaves the choice of count of them,
        /// written into perks, to GameMath.Pick.
        /// </summary>
        public static void PickPerks(PerkCategories category, int count, UnlockManager unlockData, bool ignoreUnlockManager, List<Perk> ignorePerks, List<Perk> perks)
        {
            List<Perk> categoryPerks;
            // A category with no registered perks returns at once and leaves perks untouched.
            if (!perkCategories.TryGetValue(category, out categoryPerks))
                return;

            // The capacity is only a starting size; the list still grows past count when more
            // perks qualify.
            List<Perk> picked = new List<Perk>(Mathf.Min(count, categoryPerks.Count));
            foreach (Perk perk in categoryPerks)
            {
                // ignorePerks is checked with Contains, so it must not be null, and this check
                // wins over the unlock test.
                if (ignorePerks.Contains(perk))
                    continue;
                // When ignoreUnlockManager is true the || short-circuits, so unlockData is never
                // touched and may be null.
                if (ignoreUnlockManager || unlockData.IsUnlocked(perk.Id))
                    picked.Add(perk);
            }

            GameMath.Pick(picked, count, perks);
        }

        /// <summary>
        /// Filters the same way as the overload above but with no count: every eligible perk of the
        /// category is appended to perks in registration order, and whatever perks already holds
        /// stays.
        /// </summary>
        public static void PickPerks(PerkCategories category, UnlockManager unlockData, bool ignoreUnlockManager, List<Perk> ignorePerks, List<Perk> perks)
        {
            List<Perk> categoryPerks;
            if (!perkCategories.TryGetValue(category, out categoryPerks))
                return;

            foreach (Perk perk in categoryPerks)
            {
                if (ignorePerks.Contains(perk))
                    continue;
                if (ignoreUnlockManager || unlockData.IsUnlocked(perk.Id))
                    perks.Add(perk);
            }
        }
    }
}
