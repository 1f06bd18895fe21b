/*
 * When the object starts, rolls once against Chance times the player's drop-rate factor, e.g. 0.05
 * × 2 = 0.1, and on success spawns a random drop here, chosen from the held mana weapons and
 * health drop rate.
 */
using Lorrevia.Utils;
using UnityEngine;

public class SpawnDropOnStart : MonoBehaviour
{
    [Range(0f, 1f)]
    public float Chance = 0.05f;

    private void Start()
    {
        if (GameMath.Random.RollDice(Chance * StageScript.Instance.PlayerLogic.EnemyDropRateFactor))
        {
            var playerMove = StageScript.Instance.PlayerMove;
            var pickup = GameGlobals.GetRandomDropType(playerMove.HasWeapon(WeaponCategories.Mana1), playerMove.HasWeapon(WeaponCategories.Mana2), playerMove.HasWeapon(WeaponCategories.Mana3), StageScript.Instance.PlayerLogic.HealthDropRate, true);
            StageScript.Instance.SpawnDrop(transform.position, pickup);
        }
    }

    void Update()
    {

    }
}
