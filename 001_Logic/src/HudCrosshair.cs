/*
 * Keeps the crosshair sprite in step with the player's weapon and aim. Start subscribes to the
 * player's weapon-change and pickup events, and those handlers only swap the sprite name or stamp
 * lastItemPickedTime. LateUpdate reads that stamp each frame to pulse the sprite's size, then
 * casts a ray from the player camera to tint it by the health of any living enemy in view.
 * OnDestroy unsubscribes unless the stage or its player objects are already gone.
 */
using Config;
using Logic;
using Lorrevia.Input;
using Lorrevia.Utils;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class HudCrosshair : MonoBehaviour
{
    public float SpriteSize = 100;

    private UISprite sprite;
    private PlayerMoveScript player;
    private PlayerLogicScript playerLogic;
    /// <summary>
    /// Time.time of the last pickup or weapon change, which LateUpdate measures the size pulse
    /// from.
    /// </summary>
    private float lastItemPickedTime;

    private void Awake()
    {
        sprite = GetComponent<UISprite>();
        lastItemPickedTime = 0;
    }

    private void Start()
    {
        player = StageScript.Instance.PlayerMove;
        playerLogic = StageScript.Instance.PlayerLogic;
        player.OnChangeWeapon += player_OnChangeWeapon;
        playerLogic.OnPickup += playerLogic_OnPickup;

        sprite.spriteName = player.CurrentWeapon.Crosshair;
    }

    private void playerLogic_OnPickup(IPickupScript obj)
    {
        lastItemPickedTime = Time.time;
    }

    private void player_OnChangeWeapon(WeaponScript obj, bool changed)
    {
        sprite.spriteName = obj.Crosshair;
        // The sprite name is always refreshed, but the size pulse restarts only when changed is
        // true.
        if (changed)
        {
            lastItemPickedTime = Time.time;
        }
    }

    private void OnDestroy()
    {
        if (StageScript.Instance == null ||
            StageScript.Instance.PlayerLogic == null ||
            StageScript.Instance.PlayerMove == null)
            return;

        if (player != null)
        {
            player.OnChangeWeapon -= player_OnChangeWeapon;
        }

        if (playerLogic != null)
        {
            playerLogic.OnPickup -= playerLogic_OnPickup;
        }
    }

    private void LateUpdate()
    {
        // The 0.10 divisor makes the pulse last a tenth of a second. With SpriteSize 100, 0.05 s
        // after a pickup t is 0.5 and the size is 150. Lerp clamps t, so after 0.1 s the size
        // stays at 100.
        var timeSinceLastPick = (Time.time - lastItemPickedTime)/0.10f;
        var spriteSize = Mathf.Lerp(2*SpriteSize, SpriteSize, timeSinceLastPick);
        sprite.height = sprite.width = Mathf.RoundToInt(spriteSize);

        var cam = StageScript.Instance.PlayerMove.cameraObject.camera;
        if (cam != null)
        {
            var ray = new Ray(cam.transform.position, cam.transform.forward);

            // Reset every frame, so the crosshair is white unless the ray below hits a living
            // enemy.
            sprite.color = Color.white;
            RaycastHit info;
            // Level geometry is in the layer mask, so walls stop the ray before it reaches enemies
            // behind them.
            if(Physics.Raycast(ray, out info, 100, 1 << GameGlobals.LayerCharacter | 
                                                   1 << GameGlobals.LayerLevel))
            {
                var collider = info.collider;
                if (collider != null)
                {
                    var enemy = collider.GetComponent<EnemyBehaviour>();
                    if (enemy != null && enemy.State != EnemyBehaviour.EnemyState.Dead)
                    {
                        // Goes from red at 15% health or less to green at full health. At half
                        // health t is (0.5 - 0.15) / 0.85 ≈ 0.41.
                        sprite.color = Color.Lerp(new Color(1, 0.2f, 0.2f), new Color(0.2f, 1, 0.2f, 1),
                            Mathf.Clamp01((enemy.Health/enemy.MaxHealth - 0.15f) / 0.85f));
                    }
                }
            }
        }
    }
}
