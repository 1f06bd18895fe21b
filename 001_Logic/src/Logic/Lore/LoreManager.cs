/*
 * Keeps a fixed list of LoreCount lore entries with indices 0 to 19, built once in the static
 * constructor. It answers unlock questions by checking each entry's Id against an UnlockManager.
 */
using System.Collections.Generic;
using Lorrevia.Utils;

namespace Logic.Lore
{
    /// <summary>
    /// Keeps all data about when lore the player has found.
    /// </summary>
    public class LoreManager
    {
        public const int LoreCount = 20;

        private static List<Lore> loreList;

        static LoreManager()
        {
            loreList = new List<Lore>();

            for( int i = 0; i < LoreCount; ++i  )
            {
                loreList.Add( new Lore( i ) );
            }
        }

        public static List<Lore> LoreList
        {
            get { return LoreManager.loreList; }
        }

        public static int LoreUnlockedCount
        {
            get { 
                // The count is rebuilt on every read by checking every entry against
                // UnlockManager.Instance.
                int count = 0;

                foreach( Lore lore in loreList )
                {
                    if( UnlockManager.Instance.IsUnlocked( lore.Id ) )
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        public static Lore GetLore( int index )
        {
            // An out-of-range index returns null instead of throwing.
            if( index < 0 || index >= loreList.Count )
            {
                return null;
            }

            return loreList[ index ];
        }

        public static Lore GetNextLore( UnlockManager unlockData )
        {
            // Returns the lowest-index entry that the given UnlockManager has not unlocked. Once
            // every entry is unlocked, a random entry is returned instead.
            foreach( Lore lore in loreList )
            {
                if( !unlockData.IsUnlocked( lore.Id ) )
                {
                    return lore;
                }
            }

            // All unlocked, pic randomly
            return GameMath.PickOne( loreList );
        }
    }
}
