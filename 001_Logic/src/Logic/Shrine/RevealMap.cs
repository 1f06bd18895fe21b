/*
 * One-shot Good shrine effect that makes every typed room on the minimap visible except secret
 * rooms.
 */
using Logic.Buffs;
using UnityEngine;

namespace Logic.Shrine
{
    class RevealMap : ShrineEffect
    {
        public static readonly string EffectId = "ShrineRevealMap";
        public override string Id
        {
            get { return EffectId; }
        }

        public override ShrineEffectCategories ShrineCategory
        {
            get { return ShrineEffectCategories.Good; }
        }

        public override bool IsPassive
        {
            get { return false; }
        }

        public override void ApplyEffect(bool isLoading)
        {
            if (isLoading)
                return;

            // Passing true also searches inactive children, so entries on inactive objects are
            // found too.
            MinimapScript[] minimapScript = GameObject.Find("Minimap").GetComponentsInChildren<MinimapScript>(true);
            foreach (MinimapScript ms in minimapScript)
            {
                // Entries without a room type are skipped. Secret rooms stay hidden, and
                // RevealSecretRoom handles them.
                if (ms.RoomType.HasValue)
                {
                    if (ms.RoomType.Value != RoomTypes.Secret)
                        ms.SetVisible();
                }
            }
        }
    }
}
