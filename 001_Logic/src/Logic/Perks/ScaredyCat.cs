/*
 * One-shot passive that places a new instance of the Perks/ScaredyCat resource under the player
 * object.
 */
using UnityEngine;
using Logic;

namespace Logic.Perks
{
    public class ScaredyCat : Perk
    {
        public ScaredyCat()
        {
        }

        public static readonly string PerkId = "PerkScaredyCat";

        public override string Id
        {
            get { return ScaredyCat.PerkId; }
        }

        public override PerkCategories PerkCategory
        {
            get { return PerkCategories.OneShot; }
        }

        public override bool IsPassive
        {
            get { return true; }
        }

        public override void ApplyPerk(bool isLoading, int level)
        {
            // Exits without spawning when Player or its PlayerLogicScript is absent.
            GameObject player = GameObject.Find("Player");
            if (player == null)
                return;
            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            // Create the automatic spawner prefab
            GameObject prefab = Resources.Load<GameObject>("Perks/ScaredyCat");
            // There is no check for an existing child, so each call adds one more instance.
            GameObject instance = UnityEngine.Object.Instantiate(prefab) as GameObject;
            // Zeroed local position and rotation keep the instance at the player's origin as the
            // player moves.
            instance.transform.parent = playerLogic.transform;
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localRotation = Quaternion.identity;
            instance.name = "ScaredyCat";
        }
    }
}
