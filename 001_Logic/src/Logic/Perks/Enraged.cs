/*
 * Fills the player's three mana pools, Mana1, Mana2 and Mana3, through MaxOut. There is no
 * isLoading check, so a load pass refills them too; health is not touched. A missing player object
 * or PlayerLogicScript ends the call early.
 */
namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// This perk gives full mana.
    /// </summary>
    public class Enraged : Perk
    {
        public override string Id
        {
            get { return "PerkEnraged"; }
        }

        public override PerkCategories PerkCategory
        {
            get { return PerkCategories.Reusable; }
        }

        public override bool IsPassive
        {
            get { return false; }
        }

        public override void ApplyPerk(bool isLoading, int level)
        {
            var playerObj = GameObject.Find("Player");
            if (null == playerObj)
            {
                return;
            }

            var player = playerObj.GetComponent<PlayerLogicScript>();
            if (null == player)
            {
                return;
            }

            player.Mana1.MaxOut();
            player.Mana2.MaxOut();
            player.Mana3.MaxOut();
        }
    }
}
