/*
 * Grants the player one random amulet when the shrine effect fires. The amulet is chosen from the
 * unlock state, the stage's unlock-ignore setting and the amulets already spawned in the stage.
 * Nothing happens when the effect is reapplied during loading.
 */
using Lorrevia.Utils;
using UnityEngine;

namespace Logic.Shrine
{
    class Amulet : ShrineEffect
    {
        public static readonly string EffectId = "ShrineAmulet";

        public override string Id { get { return EffectId; } }

        public override ShrineEffectCategories ShrineCategory { get { return ShrineEffectCategories.Good; } }

        public override bool IsPassive { get { return false; } }

        public override void ApplyEffect(bool isLoading)
        {
            if (isLoading) return; // cant save in the middle of a wave

            Amulets.Amulet amulet = Amulets.AmuletManager.GetRandomAmulet(UnlockManager.Instance,
                StageScript.Instance.IgnoreUnlockManager,
                StageScript.Instance.SpawnedAmulets, GameMath.Random);
            // The amulet's own RequiredEnergy value is passed in as the energy to equip it with.
            StageScript.Instance.PlayerLogic.EquipAmulet(amulet, amulet.RequiredEnergy, true);
        }
    }
}
