/*
 * Active one-shot perk that reveals exit, key and treasure rooms on the minimap right away and
 * again at every level start.
 */
using UnityEngine;
using Logic;

namespace Logic.Perks
{
    public class MirrorOfFate : Perk
    {
        public MirrorOfFate()
        {
        }

        public override string Id
        {
            get { return "PerkMirrorOfFate"; }
        }

        public override PerkCategories PerkCategory
        {
            get { return PerkCategories.OneShot; }
        }

        public override bool IsPassive
        {
            get { return false; }
        }

        public override void ApplyPerk(bool isLoading, int level)
        {
            // The handler is registered even when loading, so a restored game still gets the
            // reveal at each later level start; only the immediate reveal is skipped while
            // loading.
            StageScript.Instance.OnStartLevel += ShowMinimap;
            if (!isLoading)
                ShowMinimap();
        }

        private void ShowMinimap()
        {
            GameObject goMinimap = GameObject.Find("Minimap");
            // Passing true also collects tiles on inactive children, so hidden rooms are included.
            MinimapScript[] minimapRoomTiles = goMinimap.GetComponentsInChildren<MinimapScript>(true);
            foreach (MinimapScript minimapRoom in minimapRoomTiles)
            {
                // Tiles without a room type are skipped before Value is read.
                if (minimapRoom.RoomType == null)
                    continue;

                switch (minimapRoom.RoomType.Value)
                {
                    case RoomTypes.Exit:
                    case RoomTypes.Key:
                    case RoomTypes.Treasure:
                        minimapRoom.SetVisible();
                        break;
                }
            }
        }
    }
}
