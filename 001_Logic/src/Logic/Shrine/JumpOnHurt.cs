/*
 * Passive Mixed shrine effect that spawns the "Perks/JumpOnHurt" prefab from Resources and
 * attaches it to the player's movement object.
 */
using Logic.Buffs;
using UnityEngine;

namespace Logic.Shrine
{
    class JumpOnHurt : ShrineEffect
    {
        public static readonly string EffectId = "ShrineJumpOnHurt";

        public override string Id
        {
            get { return EffectId; }
        }

        public override ShrineEffectCategories ShrineCategory
        {
            get { return ShrineEffectCategories.Mixed; }
        }

        public override bool IsPassive
        {
            get { return true; }
        }

        public override void ApplyEffect(bool isLoading)
        {
            // isLoading is not checked, so a new object is created each time ApplyEffect is
            // called, load included.
            GameObject obj = (GameObject)Object.Instantiate(UnityEngine.Resources.Load<GameObject>("Perks/JumpOnHurt"));
            // Parenting to the player and zeroing local position and rotation keeps the object
            // centred on the player and moving with it.
            obj.transform.parent = StageScript.Instance.PlayerMove.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
        }
    }
}
