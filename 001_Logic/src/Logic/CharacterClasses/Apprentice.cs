/*
 * Defines the default class. It is always unlocked, shows no progress text, and ApplyClass changes
 * nothing, so the player keeps the setup it already has.
 */
namespace Logic.CharacterClasses
{
    class Apprentice : CharacterClass
    {
        public static readonly string ClassId = "ClassApprentice";
        public override string Id
        {
            get { return ClassId; }
        }

        public Apprentice(int index)
            : base(index)
        {
        }

        public override bool CheckUnlock()
        {
            return true;
        }

        public override string GetUnlockProgressText()
        {
            return string.Empty;
        }

        public override void ApplyClass(PlayerLogicScript player)
        {
        }
    }

   

    
}
