/*
 * Defines a class unlocked by 200 kills summed over the basic wand and every class wand id listed
 * in GetWandKills. Applying it equips a novice wand and grants two wand perks at level 5. It sets
 * the free-mana cap to 100 and the numbered caps to 50, and selects the Female sound bank.
 */
using Lorrevia.Utils;

namespace Logic.CharacterClasses
{
    class Novice : CharacterClass
    {
        public static readonly string ClassId = "ClassNovice";
        public override string Id
        {
            get { return ClassId; }
        }

        public Novice(int index)
            : base(index)
        {
        }

        /// <summary>
        /// Adds up the kill stat for each listed weapon id. WandNovice is not in the sum, so kills
        /// made with this class's own wand do not count toward unlocking it. For example, 150 kills
        /// with Wand and 60 with WandBard give 210, which is enough for CheckUnlock. A class wand
        /// id counts only if it is listed here.
        /// </summary>
        private int GetWandKills()
        {
            int kills = GameStats.GetWeaponKills("Wand");

            kills += GameStats.GetWeaponKills("WandAcrobat");
            kills += GameStats.GetWeaponKills("WandAlchemist");
            kills += GameStats.GetWeaponKills("WandBard");
            kills += GameStats.GetWeaponKills("WandHarlequin");
            kills += GameStats.GetWeaponKills("WandLibrarian");
            kills += GameStats.GetWeaponKills("WandSeer");
            kills += GameStats.GetWeaponKills("WandShaman");
            kills += GameStats.GetWeaponKills("WandSorcerer");
            kills += GameStats.GetWeaponKills("WandTemplar");
            kills += GameStats.GetWeaponKills("WandVampire");
            kills += GameStats.GetWeaponKills("WandVagabond");
            kills += GameStats.GetWeaponKills("WandWitch");
            kills += GameStats.GetWeaponKills("WandFemaleApprentice");
            kills += GameStats.GetWeaponKills("WandCleric");
            kills += GameStats.GetWeaponKills("WandBattlemage");

            return kills;
        }

        public override bool CheckUnlock()
        {
            // Each call re-reads all sixteen stats, so CheckUnlock and the progress text each
            // compute the full sum.
            return GetWandKills() >= 200;
        }

        public override string GetUnlockProgressText()
        {
            return string.Format(Localization.Get("ClassNoviceUnlockText"),
                GetWandKills(),
                200);
        }

        public override void ApplyClass(PlayerLogicScript player)
        {
            player.EquipWeapon(WeaponDefinitionManager.Weapons["WandNovice"], false);

            // These perks are referenced by fully qualified names, since this file imports only
            // Lorrevia.Utils.
            player.PlayerPerks.SetInitialPerk(Logic.Perks.WandMastery.PerkId, 5);
            player.PlayerPerks.SetInitialPerk(Logic.Perks.WandLink.PerkId, 5);

            player.ManaFree.MaxValue = 100;
            player.Mana1.MaxValue = 50;
            player.Mana2.MaxValue = 50;
            player.Mana3.MaxValue = 50;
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
