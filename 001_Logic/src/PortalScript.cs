/*
 * Runs a room portal through its states. It stays Closed until the player holds a key, then
 * becomes Ready. When the player enters while holding the key, it goes to UsingKey, flies the key
 * to the exit point, and then starts the boss fight. Clearing a non-final boss sends a soul from
 * the boss to the exit (Opening) and then shows the exit (Open); clearing the final boss wins the
 * game instead. Child objects found by name in Awake supply the visuals, and Update moves
 * whichever object the current state is animating.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class PortalScript : MonoBehaviour
{
    /// <summary>
    /// Used as a speed in units per second: 12 units of distance gives a 2-second flight.
    /// </summary>
    private const float SoulSpeedTime = 6f;

    public enum PortalStates {
        Closed = 0,
        Ready,
        UsingKey,
        FightingBoss,
        Opening,
        Open
    }
    
    private GameObject closedFX;
    private GameObject readyFX;
    private GameObject invokeFX;
    private GameObject keyGO;
    private GameObject soulGO;
    private GameObject exitGO;
    private GameObject spotlight;

    public GameObject Tooltip;
    
    private float startTravelTime;
    private float itemTravelTime;
    private Vector3 itemStartPos;

    private PortalStates state = PortalStates.Closed;

    private RoomScript room;

    public PortalStates State { get { return this.state; } }

    /// <summary>
    /// Deactivates each child it finds, so only children switched on later are shown. A missing
    /// child is logged and returns null.
    /// </summary>
    private GameObject FetchGameObject(string name)
    {
        Transform t = transform.Find(name);
        if(t != null && t.gameObject != null)
        {
            t.gameObject.SetActive(false);
            return t.gameObject;
        }
        Debug.Log("Can't fetch object " + name);
        return null;
    }

    private void Awake()
    {
        closedFX = FetchGameObject("ClosedFX");
        // Re-enabled because the fetch just deactivated it. This line is not guarded, so the child
        // must exist.
        closedFX.SetActive(true);

        readyFX = FetchGameObject("ReadyFX");
        invokeFX = FetchGameObject("InvokeFX");
        keyGO = FetchGameObject("Key");
        soulGO = FetchGameObject("Soul");
        exitGO = FetchGameObject("Exit");
        spotlight = FetchGameObject("Spotlight");
    }

    private void Start()
    {
        if(spotlight)
        {
            spotlight.SetActive(true);
        }
        StageScript.Instance.PlayerLogic.OnKeyChange += PlayerLogic_OnKeyChange;
        // Runs once with the current key state, so a key already held makes the portal Ready at
        // start.
        this.PlayerLogic_OnKeyChange(StageScript.Instance.PlayerLogic.HasKey);
    }

    private void PlayerLogic_OnKeyChange(bool obj)
    {
        // Acts only from Closed, then unsubscribes, so later key changes are ignored.
        if(obj && readyFX && state == PortalStates.Closed)
        {
            if(Tooltip != null)
            {
                Destroy(Tooltip);
            }
            StageScript.Instance.PlayerLogic.OnKeyChange -= PlayerLogic_OnKeyChange;
            readyFX.SetActive(true);
            closedFX.SetActive(false);
            state = PortalStates.Ready;
        }
    }

    /// <summary>
    /// When open is true, the portal jumps straight to Open and shows the exit; otherwise the state
    /// is left as it is.
    /// </summary>
    public void Init(RoomScript room, bool open)
    {
        this.room = room;
        if(open)
        {
            if(Tooltip != null)
            {
                Destroy(Tooltip);
            }
            soulGO.SetActive(false);
            exitGO.SetActive(true);
            state = PortalStates.Open;
        }
    }

    // Actualiza el tiempo que tarda en llegar el item de la animación
    private void updateItemTravelTime()
    {
        this.startTravelTime = Time.time;
        Vector3 distance = exitGO.transform.position - this.itemStartPos;
        float dist = distance.magnitude;
        if (state == PortalStates.UsingKey)
        {
            itemTravelTime = 2f;
        }
        else
        {
            itemTravelTime = dist / SoulSpeedTime;
        }
    }

    // Cuando el jugador entra en las puertas del portal
    private void OnTriggerEnter(Collider obj)
    {
        // Takes the key, closes the room doors, and starts the key 8 units above the portal with
        // its audio muted; Update fades the audio in.
        if(obj.gameObject.tag == "Player" && StageScript.Instance.PlayerLogic.HasKey)
        {
            StageScript.Instance.PlayerLogic.HasKey = false;

            room.CloseDoors();

            if (keyGO.audio != null)
            {
                keyGO.audio.volume = 0;
            }

            keyGO.SetActive(true);
            this.itemStartPos = transform.position + new Vector3(0, 8, 0);
            this.state = PortalStates.UsingKey;
            this.updateItemTravelTime();

            // Update calls StartBossFight once the key reaches the exit.
            StageScript.Instance.StartBossFightSequence();
        }
    }

    /// <summary>
    /// Hides the ready effect and the key, then subscribes to the current room's fight so that
    /// clearing the boss opens the portal.
    /// </summary>
    public void StartBossFight()
    {
        if(invokeFX)
        {
            invokeFX.SetActive(true);
            if(invokeFX.audio != null)
            {
                invokeFX.audio.Play();
            }
        }
        if (spotlight)
        {
            StartCoroutine(SpotlightCoroutine());
        }

        if (readyFX)
        {
            readyFX.SetActive(false);
        }
        if(keyGO) keyGO.SetActive(false);
        
        this.state = PortalStates.FightingBoss;
        StageScript.Instance.CurrentRoom.StartBossFight();
        StageScript.Instance.CurrentRoom.Fight.OnClear += BossFight_OnClear;
    }

    /// <summary>
    /// Over 0.7 seconds, lerps intensity from 10 and range from 100 back to their starting values.
    /// Hard shadows stay on until the stage leaves BossAppearing.
    /// </summary>
    private System.Collections.IEnumerator SpotlightCoroutine()
    {
        float startIntensity = spotlight.light.intensity;
        float startRange = spotlight.light.range;
        spotlight.light.shadows = LightShadows.Hard;

        float lerpVal = 0;
        float duration = 0.7f;
        while (lerpVal < 1)
        {
            lerpVal += Time.deltaTime / duration;
            spotlight.light.intensity = Mathf.Lerp(10, startIntensity, lerpVal);
            spotlight.light.range = Mathf.Lerp(100, startRange, lerpVal);
            yield return null;
        }

        while (StageScript.Instance.State == StageScript.StageState.BossAppearing)
        {
            yield return null;
        }

        spotlight.light.shadows = LightShadows.None;
    }

    /// <summary>
    /// Cuando el boss de la sala muere
    /// </summary>
    /// <param name="obj"></param>
    private void BossFight_OnClear(FightScript obj)
    {
        BossFightScript boss = obj as BossFightScript;
        // A clear from a fight that is not a BossFightScript is ignored, and the handler stays
        // subscribed.
        if (boss == null) return;

        boss.OnClear -= BossFight_OnClear;
        if (!boss.FinalBoss)
        {
            this.soulGO.SetActive(true);
            // The soul starts 1.8 units above the boss.
            this.itemStartPos = boss.Boss.transform.position + new Vector3(0, 1.8f, 0);
            this.state = PortalStates.Opening;

            this.updateItemTravelTime();
        }
        else
        {
            StageScript.Instance.GameWon();
        }
    }

    private void Update()
    {
        GameObject go = null;

        switch (state)
        {
            case PortalStates.UsingKey:
                go = keyGO;
                break;
            case PortalStates.Opening:
                go = soulGO;
                break;
            default:
                break;
        }

        if (go != null)
        {
            // Elapsed fraction of the flight, clamped to 0..1: 1 second into a 2-second flight
            // gives 0.5.
            float travelPercentage = Mathf.Clamp01((Time.time - startTravelTime) / itemTravelTime);

            //comprobar en que estado estamos para hacer el curve distinto
            switch (state)
            {
                case PortalStates.UsingKey:
                    // Square root makes the key move fast and then slow (0.25 becomes 0.5). Its
                    // volume eases toward the same fraction.
                    travelPercentage = Mathf.Sqrt(travelPercentage);
                    if (go.audio != null)
                    {
                        go.audio.volume = Mathf.Lerp(go.audio.volume, travelPercentage, Time.deltaTime * 8);
                    }
                    break;
                case PortalStates.Opening:
                    // Squaring makes the soul start slow and speed up (0.5 becomes 0.25).
                    travelPercentage = Mathf.Pow(travelPercentage, 2);
                    break;
                default:
                    break;
            }

            go.transform.position = Vector3.Lerp(itemStartPos, exitGO.transform.position, travelPercentage);

            // Each arrival action moves the state out of UsingKey or Opening, so it runs once:
            // StartBossFight sets FightingBoss, and Opening ends at Open.
            if (travelPercentage >= 0.995f)
            {
                switch (state)
                {
                    case PortalStates.UsingKey:
                        StartBossFight();
                        break;
                    case PortalStates.Opening:
                        soulGO.SetActive(false);
                        exitGO.SetActive(true);
                        this.state = PortalStates.Open;
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
