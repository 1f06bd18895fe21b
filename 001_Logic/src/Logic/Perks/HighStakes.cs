namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// This perk either refills health and mana to the max or increases maximum health.
    /// </summary>
    public class HighStakes : Perk
    {
        public override string Id
        {
            get { return "PerkHighStakes"; }
        }

        public override PerkCategories PerkCategory
        {
            get { return PerkCategories.OneShot; }
        }

        public override bool IsPassive
        {
            get { return false; }
        }

        /// <summary>
        /// Does nothing when reapplied while loading, so a saved roll is not rolled again.
        /// </summary>
        public override void ApplyPerk(bool isLoading, int level)
        {
            if (isLoading)
            {
                return;
            }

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

            // A 70 percent chance of the refill, otherwise the maximum-health increase.
            if (Lorrevia.Utils.GameMath.Random.RollDice(0.7f))
            {
                player.Health.MaxOut();
                player.Mana1.MaxOut();
                player.Mana2.MaxOut();
                player.Mana3.MaxOut();

                var clip = Resources.Load<AudioClip>("Sounds/FX/TreasureWin");
                NGUITools.PlaySound(clip);
            }
            else
            {
                // Integer arithmetic: 3/2 truncates, e.g. 75 becomes 112. Current health is not
                // raised.
                player.Health.MaxValue = player.Health.MaxValue * 3 / 2;

                // The TreasureLose sound plays on the max-health outcome.
                var clip = Resources.Load<AudioClip>("Sounds/FX/TreasureLose");
                NGUITools.PlaySound(clip);
            }
        }
    }
}
