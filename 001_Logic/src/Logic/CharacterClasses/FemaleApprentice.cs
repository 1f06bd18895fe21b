/*
 * Defines a class that is always unlocked and shows no progress text. It only equips its own class
 * wand and selects the Female sound bank, so unlike Apprentice its ApplyClass does change the
 * player.
 */
namespace Logic.CharacterClasses
{
    class FemaleApprentice : CharacterClass
    {
        public static readonly string ClassId = "ClassFemaleApprentice";
        public override string Id
        {
            get { return ClassId; }
        }

        public FemaleApprentice(int index)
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
            player.EquipWeapon(WeaponDefinitionManager.Weapons["WandFemaleApprentice"], false);
        }

        public override string SoundBankPrefix
        {
            get
            {
                return "Female";
            }
        }
    }

   

    
}
