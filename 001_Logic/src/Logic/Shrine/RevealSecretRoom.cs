/*
 * One-shot Good shrine effect that shows secret rooms on the minimap. It is offered only while the
 * secret entry is still hidden.
 */
using Logic.Buffs;
using UnityEngine;

namespace Logic.Shrine
{
    class RevealSecretRoom : ShrineEffect
    {
        public static readonly string EffectId = "ShrineRevealSecretRoom";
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
            // Skipped on load, so the reveal happens only when the shrine is first used.
            if (isLoading)
                return;

            // Passing true also searches inactive children of the minimap.
            MinimapScript[] minimapScript = GameObject.Find("Minimap").GetComponentsInChildren<MinimapScript>(true);
            foreach (MinimapScript ms in minimapScript)
            {
                if (ms.RoomType.HasValue)
                {
                    // Every secret entry is revealed, not only the first one found.
                    if (ms.RoomType.Value == RoomTypes.Secret)
                        ms.SetVisible();
                }
            }
        }

        public override bool IsAvailable
        {
            get
            {
                // The first secret entry found decides availability: its hidden state is returned
                // at once. False is returned when the minimap has no secret entry.
                MinimapScript[] minimapScript = GameObject.Find("Minimap").GetComponentsInChildren<MinimapScript>(true);
                foreach (MinimapScript ms in minimapScript)
                {
                    if (ms.RoomType.HasValue)
                    {
                        if (ms.RoomType.Value == RoomTypes.Secret)
                            return !ms.IsVisible;
                    }
                }

                return false;
            }
        }
    }
}
