/*
 * Holds one lore entry's index and the two string keys built from it, all fixed at construction.
 * For example, index 3 gives Id "Lore3" and TitleId "LoreTitle3".
 */
using UnityEngine;

namespace Logic.Lore
{
    public class Lore
    {
        private int index;

        private string id, titleId;


        public Lore( int index )
        {
            this.index = index;

            id = "Lore" + index;
            titleId = "LoreTitle" + index;
        }

        public int Index
        {
            get { return index; }
        } 

        public string Id
        {
            get { return id; }
        }

        public string TitleId
        {
            get { return titleId; }
        }
    }
}
