/*
 * Runs the main HUD panel and decides when overlay panels open. Start finds the PanelManager on
 * "UI Root" and subscribes to stage sequences, player death, pickups, perk upgrades and enemy
 * spawns. Those handlers push or pop panels on the manager, so each start sequence must be matched
 * by its end sequence for the pops to line up. Panels that stop gameplay pause the stage first and
 * resume it if Push returns null. Update fades the panel after death and polls controller input
 * for the pause, map, upgrade and perks screens. OnDestroy removes every subscription Start added.
 */
using Logic.Shrine;
using Lorrevia.Utils;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
class HudMainScript : MonoBehaviour
{
    /// <summary>
    /// Button indices passed to InputGroup.IsPressed for the pause, map and upgrade or perks input.
    /// </summary>
    private const int StartInput = 17;
    private const int MapInput = 12;
    private const int XBoxYInput = 11;

    public string PausePrefabName;
    public string GamepadDisconnectedPrefabName;
    public string MapPrefabName;
    public string BossIntroPrefabName;
    public string EmptyPrefabName;
    public string UpgradePrefabName;
    public string PlayerPerksPrefabName;
    public string LorePrefabName;
    public string PerkFoundPrefabName;
    public string AmuletPrefabName;
    public string SecretGlassPrefabName;
    public string ShrinePrefabName;
    public string ChampionTypePrefabName;
    public bool CreateChampionHint;

    private PanelManager manager;

    private UIPanel hudPanel;
    /// <summary>
    /// Set by a press of the upgrade input and kept across frames until an upgrade panel can be
    /// pushed.
    /// </summary>
    private bool upgrading;
    /// <summary>
    /// Panel alpha that Update eases toward. It drops to 0 when the player dies.
    /// </summary>
    private float targetAlpha = 1;

    private void Awake()
    {
        hudPanel = GetComponent<UIPanel>();
    }

    private void Start()
    {
        var root = GameObject.Find("UI Root");
        // Without a UI Root nothing is subscribed, and manager stays null, so Update returns at
        // once.
        if (root == null)
            return;
        manager = root.GetComponent<PanelManager>();

        StageScript.Instance.OnStartRoomBossFightSequence += Instance_OnStartRoomBossFightSequence;
        StageScript.Instance.OnEndRoomBossFightSequence += Instance_OnEndRoomBossFightSequence;
        StageScript.Instance.OnStartOpenTreasureSequence += Instance_OnStartOpenTreasureSequence;
        StageScript.Instance.OnEndOpenTreasureSequence += Instance_OnEndOpenTreasureSequence;
        StageScript.Instance.PlayerLogic.OnDie += PlayerLogic_OnDie;
        StageScript.Instance.PlayerLogic.OnPickup += PlayerLogic_OnPickup;
        StageScript.Instance.PlayerLogic.PlayerPerks.OnSinglePerkUpgraded += PlayerPerks_OnSinglePerkUpgraded;
        StageScript.Instance.OnStartSecretSequence += Instance_OnStartSecretSequence;
        StageScript.Instance.OnEndSecretSequence += Instance_OnEndSecretSequence;
        StageScript.Instance.OnStartShrineSequence += Instance_OnStartShrineSequence;
        StageScript.Instance.OnEndShrineSequence += Instance_OnEndShrineSequence;
        StageScript.Instance.OnEnemySpawned += Instance_OnEnemySpawned;

        // With the HUD turned off, every child except the blood splat, pickup gradient and upgrade
        // objects is destroyed.
        if (!StageScript.Instance.ShowHUD)
        {
            for (var i = 0; i < transform.childCount; i++)
            {
                var t = transform.GetChild(i);
                if (t.name == "BloodSplat")
                    continue;
                if (t.name == "PickupGradient")
                    continue;
                if (t.name == "Upgrade")
                    continue;
                Destroy(t.gameObject);
            }
        }
    }

    private void PlayerPerks_OnSinglePerkUpgraded(PlayerPerks.PlayerPerk obj)
    {
        StageScript.Instance.Pause();
        // Cleared so a pending upgrade request from Update does not push a second panel over this
        // one.
        upgrading = false;
        GameObject panel;
        // When more than one panel is already open, Switch is used instead of stacking another
        // panel with Push.
        if (manager.PanelCount > 1)
        {
            panel = manager.Switch(PerkFoundPrefabName, false);
        }
        else
        {
            panel = manager.Push(PerkFoundPrefabName);
        }
        if (panel == null)
        {
            StageScript.Instance.Resume();
        }
        else
        {
            panel.GetComponent<SecretScript>().Init(obj);
        }
    }

    private void Instance_OnEnemySpawned(EnemyBehaviour obj)
    {
        // Runs only when the inspector flag is set and the spawned enemy is a champion. It adds a
        // hint widget as a child of this panel.
        if (CreateChampionHint && obj.IsChampion)
        {
            var res = Resources.Load<GameObject>(ChampionTypePrefabName);
            GameObject instantiatedObject = NGUITools.AddChild(gameObject, res);
            HudChampionType hudChampionType = instantiatedObject.GetComponent<HudChampionType>();
            hudChampionType.Init(obj);
        }
    }

    private void PlayerLogic_OnPickup(IPickupScript obj)
    {
        if (obj is LorePickupScript)
        {
            var lore = obj as LorePickupScript;
            StageScript.Instance.Pause();
            var panel = manager.Push(LorePrefabName);
            if (panel == null)
            {
                StageScript.Instance.Resume();
            }
            else
            {
                panel.GetComponent<LoreScript>().Init(lore.Lore);
            }
        }
        else if (obj is AmuletPickupScript)
        {
            var amulet = obj as AmuletPickupScript;
            // Amulets dropped by the player open no panel and do not pause the stage.
            if (!amulet.IsPlayerDrop)
            {
                StageScript.Instance.Pause();
                var panel = manager.Push(AmuletPrefabName);
                if (panel != null)
                {
                    panel.GetComponent<AmuletScript>().Init(amulet.AmuletId);
                }
                else
                {
                    StageScript.Instance.Resume();
                }
            }
        }
    }

    private void PlayerLogic_OnDie()
    {
        targetAlpha = 0;
    }

    private void Instance_OnEndRoomBossFightSequence()
    {
        // Pops the panel pushed by the matching start handler.
        manager.Pop();
    }

    private void Instance_OnStartRoomBossFightSequence()
    {
        manager.Push(BossIntroPrefabName);
    }

    private void Instance_OnStartOpenTreasureSequence()
    {
        manager.Push(EmptyPrefabName);
    }

    private void Instance_OnEndOpenTreasureSequence()
    {
        manager.Pop();
    }

    private void Instance_OnStartSecretSequence(string secretId)
    {
        var panel = manager.Push(SecretGlassPrefabName);
        if (panel != null)
        {
            panel.GetComponentInChildren<HudSecretNotification>(true).Init(secretId);
        }
    }

    private void Instance_OnEndSecretSequence()
    {
        manager.Pop();
    }

    private void Instance_OnStartShrineSequence(ShrineEffect effect)
    {
        var panel = manager.Push(ShrinePrefabName);
        if (panel != null)
        {
            panel.GetComponentInChildren<HudShrineNotification>(true).Init(effect);
        }
    }

    private void Instance_OnEndShrineSequence()
    {
        manager.Pop();
    }

    private void Update()
    {
        if (manager == null)
            return;
        // Eases by deltaTime * 8 of the remaining gap per frame, about 13% at 60 fps, and skips
        // the step once the alpha is approximately at its target.
        if (!Mathf.Approximately(hudPanel.alpha, targetAlpha))
        {
            hudPanel.alpha = Mathf.Clamp01(Mathf.Lerp(hudPanel.alpha, targetAlpha, Time.deltaTime * 8));
        }
        var inputGroup = StageScript.Instance.PlayerMove.InputGroup;

        // The fade above still runs when the stage is not playing, but no input is read.
        if (!StageScript.Instance.IsPlaying)
            return;

        // Inputs are read only in the Playing state while the player can move. The pause input
        // takes priority over the map, and both over upgrades.
        if (StageScript.Instance.State == StageScript.StageState.Playing &&
            StageScript.Instance.PlayerMove.CanMove)
        {
            if (inputGroup.IsPressed(StartInput))
            {
                StageScript.Instance.Pause();
                var panel = manager.Push(PausePrefabName);
                if (panel == null)
                {
                    StageScript.Instance.Resume();
                }
            }
            else if (inputGroup.IsPressed(MapInput))
            {
                StageScript.Instance.Pause();
                var panel = manager.Push(MapPrefabName);
                if (panel == null)
                {
                    StageScript.Instance.Resume();
                }
            }
            else
            {
                // Fractional upgrade credit is floored, so 0.9 available counts as none.
                var availableUpgraded = Mathf.FloorToInt(StageScript.Instance.PlayerLogic.PlayerPerks.PerkUpgradesAvailable);
                if(availableUpgraded > 0) 
                {
                    if (StageScript.Instance.IsPlaying && StageScript.Instance.PlayerMove.InputGroup.IsPressed(XBoxYInput))
                    {
                        upgrading = true;
                    }

                    if (!manager.IsFading && upgrading)
                    {
                        StageScript.Instance.Pause();
                        var panel = manager.Push(UpgradePrefabName);
                        if (panel == null)
                        {
                            StageScript.Instance.Resume();
                        }
                        // While at least one upgrade remains, upgrading stays set. The next frame
                        // that is playing and not fading pushes another upgrade panel without a
                        // new press.
                        if (StageScript.Instance.PlayerLogic.PlayerPerks.PerkUpgradesAvailable < 1)
                        {
                            upgrading = false;
                        }
                    }
                   
                } 
                else if (StageScript.Instance.PlayerMove.InputGroup.IsPressed(XBoxYInput))
                {
                    StageScript.Instance.Pause();
                    var panel = manager.Push(PlayerPerksPrefabName);
                    if (panel == null)
                    {
                        StageScript.Instance.Resume();
                    }
                }
            }
        }
    }

    private void OnDestroy()
    {
        // Stops before removing any handler if the stage or the player logic is already gone.
        if (StageScript.Instance == null)
            return;

        if (StageScript.Instance.PlayerLogic == null)
            return;

        StageScript.Instance.PlayerLogic.OnDie -= PlayerLogic_OnDie;
        StageScript.Instance.PlayerLogic.OnPickup -= PlayerLogic_OnPickup;
        StageScript.Instance.PlayerLogic.PlayerPerks.OnSinglePerkUpgraded -= PlayerPerks_OnSinglePerkUpgraded;
        StageScript.Instance.OnStartRoomBossFightSequence -= Instance_OnStartRoomBossFightSequence;
        StageScript.Instance.OnEndRoomBossFightSequence -= Instance_OnEndRoomBossFightSequence;
        StageScript.Instance.OnStartOpenTreasureSequence -= Instance_OnStartOpenTreasureSequence;
        StageScript.Instance.OnEndOpenTreasureSequence -= Instance_OnEndOpenTreasureSequence;
        StageScript.Instance.OnStartSecretSequence -= Instance_OnStartSecretSequence;
        StageScript.Instance.OnEndSecretSequence -= Instance_OnEndSecretSequence;
        StageScript.Instance.OnStartShrineSequence -= Instance_OnStartShrineSequence;
        StageScript.Instance.OnEndShrineSequence -= Instance_OnEndShrineSequence;
        StageScript.Instance.OnEnemySpawned -= Instance_OnEnemySpawned;
    }
}
