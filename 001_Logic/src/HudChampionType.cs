/*
 * Marks champion enemies with an icon that follows them. Init destroys the icon for non-champions
 * and stores the enemy for champions; Start relies on that stored enemy. Start creates an anchor
 * above the enemy's box collider, points UIFollowTarget at it, picks a sprite by champion type and
 * applies a lightened tint. The icon is destroyed when the enemy dies.
 */
using UnityEngine;
using Logic;

public class HudChampionType : MonoBehaviour
{
    EnemyBehaviour enemy;

    public void Init(EnemyBehaviour enemy)
    {
        if (!enemy.IsChampion)
        {
            NGUITools.Destroy(this.gameObject);
            return;
        }
        this.enemy = enemy;
    }

    void Start()
    {
        enemy.OnDie += enemy_OnDie;

        GameObject worldObject = new GameObject();
        worldObject.transform.parent = enemy.transform;
        BoxCollider cb = enemy.GetComponent<BoxCollider>();
        // The anchor sits half a unit above the collider's top. For example, with center y 1 and
        // height 2, the local y is 1 + 1 + 0.5 = 2.5.
        worldObject.transform.localPosition = cb.center + new Vector3(0, cb.size.y * 0.5f + 0.5f, 0);

        UIFollowTarget target = GetComponent<UIFollowTarget>();
        target.target = worldObject.transform;
        target.enabled = true;

        UISprite sprite = GetComponent<UISprite>();
        switch (enemy.ChampionType)
        {
            case EnemyChampionTypes.Fast:
                sprite.spriteName = "ChampionSpeed";
                break;
            case EnemyChampionTypes.Strong:
                sprite.spriteName = "ChampionSword";
                break;
            case EnemyChampionTypes.Tough:
                sprite.spriteName = "ChampionShield";
                break;
            default:
                break;
        }

        Color t = GameGlobals.GetChampionTint(enemy.ChampionType);
        // Each channel of the champion tint is raised by 0.4 and capped at 1, so 0.7 becomes 1,
        // giving a lighter icon with full alpha.
        t.r = Mathf.Clamp01(t.r + 0.4f);
        t.g = Mathf.Clamp01(t.g + 0.4f);
        t.b = Mathf.Clamp01(t.b + 0.4f);
        t.a = 1f;
        sprite.color = t;

        NGUITools.PushBack(gameObject);
    }

    void enemy_OnDie(EnemyBehaviour enemy, bool stopMethod)
    {
        enemy.OnDie -= enemy_OnDie;

        NGUITools.Destroy(this.gameObject);
    }
}
