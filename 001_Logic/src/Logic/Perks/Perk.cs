/*
 * Abstract base for every perk: an Id matched by lookup, a category used for grouping, a passive
 * flag, and ApplyPerk.
 */
using UnityEngine;
using Logic;

namespace Logic.Perks
{
    public abstract class Perk
    {
        public abstract string Id
        {
            get;
        }

        public abstract PerkCategories PerkCategory
        {
            get;
        }

        public abstract bool IsPassive
        {
            get;
        }

        public abstract void ApplyPerk(bool isLoading, int level);

        protected Perk()
        {
        }
    }
}
