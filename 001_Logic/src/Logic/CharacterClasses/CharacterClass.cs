/*
 * Defines what every playable class provides: an id, an unlock check with progress text, a player
 * setup step and an optional sound bank prefix. It also defines a static registry whose static
 * constructor creates each class once. The registry keeps classes in the order they were added,
 * not in the order of the Index numbers passed in. So GetClass(int) and GetClassIndex work on list
 * position, while CharacterClass.Index keeps the number each class was created with.
 */
using System.Collections.Generic;

namespace Logic.CharacterClasses
{
    public abstract class CharacterClass
    {
        /// <summary>
        /// Fixed at construction; it can differ from the class's position in
        /// CharacterClassManager.Classes.
        /// </summary>
        private int index;

        public abstract string Id
        {
            get;
        }

        protected CharacterClass(int index)
        {
            this.index = index;
        }

        public int Index
        {
            get { return index; }
        }

        public abstract bool CheckUnlock();

        public abstract string GetUnlockProgressText();

        public abstract void ApplyClass(PlayerLogicScript player);

        /// <summary>
        /// Null unless a class overrides it, as the Female-bank classes do.
        /// </summary>
        public virtual string SoundBankPrefix
        {
            get { return null; }
        }
    }

    public static class CharacterClassManager
    {
        static CharacterClassManager()
        {
            AddClass(new Apprentice(0));
            AddClass(new Novice(2));
            AddClass(new Shaman(3));
            AddClass(new Sorcerer(4));
            AddClass(new Alchemist(5));
            AddClass(new Acrobat(6));
            AddClass(new Librarian(7));
            AddClass(new Vampire(8));
            AddClass(new Bard(9));
            AddClass(new Templar(10));
            AddClass(new Harlequin(11));
            AddClass(new OnionWizard(12));
            // Added 13th, so it sits at list position 12 even though its Index is 1. GetClass(1)
            // therefore returns Novice, whose Index is 2.
            AddClass(new FemaleApprentice(1));
            AddClass(new Witch(13));
            AddClass(new Battlemage(14));
            AddClass(new Vagabond(15));
            AddClass(new Cleric(16));
        }

        public static List<CharacterClass> Classes
        {
            get
            {
                return setList;
            }
        }

        /// <summary>
        /// Filled once by the static constructor; Classes returns this list itself, not a copy.
        /// </summary>
        private static List<CharacterClass> setList = new List<CharacterClass>();

        private static void AddClass(CharacterClass set)
        {
            setList.Add(set);
        }

        /// <summary>
        /// Returns -1 for a class that is not in the registry.
        /// </summary>
        public static int GetClassIndex(CharacterClass characterClass)
        {
            return setList.IndexOf(characterClass);
        }

        /// <summary>
        /// Any position out of range, including a negative one, returns null instead of throwing.
        /// </summary>
        public static CharacterClass GetClass(int index)
        {
            if ((index >= 0) && (index < setList.Count))
            {
                return setList[index];
            }

            return null;
        }

        /// <summary>
        /// Searches linearly by Id; the first match wins, and an unknown id returns null.
        /// </summary>
        public static CharacterClass GetClass(string id)
        {
            foreach (CharacterClass characterClass in setList)
            {
                if (characterClass.Id == id)
                    return characterClass;
            }

            return null;
        }
    }
}
