using UnityEngine;
using System.Collections;
using Lorrevia.Utils;

/// <summary>
/// Logic for treasure chests.
/// </summary>
class TreasureScript : MonoBehaviour
{
    /// <summary>
    /// Game object which stores a closed chest and other additional game objects.
    /// </summary>
    public GameObject ClosedGameObject;

    /// <summary>
    /// Game object which stores an opened chest and other additional game objects.
    /// </summary>
    public GameObject OpenedGameObject;

    /// <summary>
    /// Time (in seconds) to fly up and rotate before an opening.
    /// </summary>
    float FlyTime = 2.5f;

    /// <summary>
    /// Height to fly high.
    /// </summary>
    float FlyHeight = 3.0f;

    /// <summary>
    /// Delay time after a fly to up. This time is added to a fly time for an open sequence.
    /// </summary>
    float OpenDelay = 1.5f;

    /// <summary>
    /// Speed to rotate while flying up.
    /// </summary>
    float FlyRotationSpeed = 135.0f;

    /// <summary>
    /// Particles around a treasure chest while flying up.
    /// </summary>
    public ParticleSystem FlyParticles;

    /// <summary>
    /// Particles when player got something useful.
    /// </summary>
    public ParticleSystem WinParticles;

    /// <summary>
    /// Particles when player got some weak items, or something too bad.
    /// </summary>
    public ParticleSystem LoseParticles;

    /// <summary>
    /// Random generator used to decide the content of the chest.
    /// </summary>
    FastRandom random;

    /// <summary>
    /// Initial logic and initializing for treasure chest.
    /// </summary>
    void Awake()
    {
        if (ClosedGameObject != null) ClosedGameObject.SetActive(true);
        if (OpenedGameObject != null) OpenedGameObject.SetActive(false);

        if (FlyParticles != null) FlyParticles.Stop();
        if (WinParticles != null) WinParticles.Stop();
        if (LoseParticles != null) LoseParticles.Stop();

        // The chest seeds its own generator from the stage's current seed, so recreating the room
        // gives the same contents as before.
        random = new FastRandom(StageScript.Instance.Random.CurrentSeed); //to make all generated things predictable in recreating room
        // Advancing the stage generator gives the next object built from it a different seed than
        // this chest.
        StageScript.Instance.Random.Next();
    }

    /// <summary>
    /// Determines if a treasure chest was opened.
    /// </summary>
    bool opened = false;

    /// <summary>
    /// Trigger event to process (and ignore) player triggger for open sequence.
    /// </summary>
    /// <param name="c">A related player collider.</param>
    void OnTriggerEnter(Collider c)
    {
        if (opened) return;

        // A collider whose parent is not the player is ignored, but a collider with no parent at
        // all gets past this check.
        if (c.transform.parent != null && c.transform.parent.gameObject != StageScript.Instance.Player) return;

        // This is set before the coroutine starts, so further trigger contacts during the flight
        // are ignored and the chest opens only once.
        opened = true;

        StartCoroutine(Fly());
        // The stage sequence lasts for the whole flight plus the delay after it, matching the time
        // until the results are shown.
        StageScript.Instance.StartOpenTreasureSequence(FlyTime + OpenDelay);

        if (OnOpened != null) OnOpened(this);
    }

    /// <summary>
    /// Event triggers when a treasure chest opened.
    /// </summary>
    public event System.Action<TreasureScript> OnOpened;
    
    /// <summary>
    /// Fly up sequence.
    /// </summary>
    IEnumerator Fly()
    {
        float start = Time.time;
        float elapsed = 0.0f;
        float delta = 0.0f;

        Vector3 startPos = transform.position;
        Vector3 endPos = transform.position + new Vector3(0.0f, FlyHeight, 0.0f);

        if (FlyParticles != null) FlyParticles.Play();
        if (FlyParticles != null && FlyParticles.audio != null) FlyParticles.audio.Play();

        do
        {
            elapsed = Time.time - start;
            // This is a cubic ease-in. For example, at half of FlyTime delta is 0.5³ = 0.125, so
            // the chest has risen 0.375 of its 3.0 height. It then speeds up toward the top.
            delta = Mathf.Pow(Mathf.Clamp01(elapsed / FlyTime), 3.0f);

            Quaternion q = transform.localRotation;
            // The turn per frame is multiplied by the elapsed time, so the spin starts at zero and
            // keeps getting faster.
            q.eulerAngles += new Vector3(0.0f, Time.deltaTime * elapsed * FlyRotationSpeed);
            transform.localRotation = q;
            transform.position = Vector3.Lerp(startPos, endPos, delta);
            yield return null;
        }
        while (elapsed <= FlyTime);

        if (FlyParticles != null) FlyParticles.Stop();

        Open();
    }

    /// <summary>
    /// Opens a treasure chest and remove closed chest model.
    /// </summary>
    void Open()
    {
        FastRandom random = this.random;

        StageScript.Instance.Player.SendMessage("Tremble", new System.Collections.Generic.KeyValuePair<float, float>(5.0f, 5.0f), SendMessageOptions.DontRequireReceiver);

        // The roll is taken from the chest's own seeded generator, so the outcome is fixed by the
        // seed.
        int opentype = random.Next(100);

        // Normal odds out of 100: trap 40, weapon 15, amulet 15, perk 15, loot 15. The bounds are
        // cumulative, so changing one range shifts the ranges after it.
        if (!StageScript.Instance.PlayerLogic.SpawnGoodTreasure)
        {
            if (opentype < 40)
            {
                // On the trap branch, drops are spawned with true, and the fight starts after a
                // delay.
                StageScript.Instance.SpawnTreasureDrops(base.transform.position, true, random);
                if (LoseParticles != null)
                {
                    LoseParticles.Play();
                    if (LoseParticles.audio != null) LoseParticles.audio.Play();
                }

                // Waiting OpenDelay lets the lose effects play before the room's fight begins.
                StartCoroutine(Coroutines.DelayTask(OpenDelay, () =>
                {
                    StageScript.Instance.CurrentRoom.StartFight();
                }));
            }
            else if (opentype < 55)
            {
                StageScript.Instance.SpawnWeapon(base.transform.position, true, random);
                if (WinParticles != null)
                {
                    WinParticles.Play();
                    if (WinParticles.audio != null) WinParticles.audio.Play();
                }
            }
            else if (opentype < 70)
            {
                StageScript.Instance.SpawnAmulet(base.transform.position, true, random);
                if (WinParticles != null)
                {
                    WinParticles.Play();
                    if (WinParticles.audio != null) WinParticles.audio.Play();
                }
            }
            else if (opentype < 85)
            {
                StageScript.Instance.SpawnPerk(base.transform.position, true);
                if (WinParticles != null)
                {
                    WinParticles.Play();
                    if (WinParticles.audio != null) WinParticles.audio.Play();
                }
            }
            else
            {
                StageScript.Instance.SpawnTreasureDrops(base.transform.position, false, random);
                if (WinParticles != null)
                {
                    WinParticles.Play();
                    if (WinParticles.audio != null) WinParticles.audio.Play();
                }
            }
        }
        else
        {
            // Odds for players flagged for good treasure: trap 10, weapon 20, amulet 25, perk 25,
            // loot 20.
            if (opentype < 10)
            {
                StageScript.Instance.SpawnTreasureDrops(base.transform.position, true, random);
                if (LoseParticles != null)
                {
                    LoseParticles.Play();
                    if (LoseParticles.audio != null) LoseParticles.audio.Play();
                }

                StartCoroutine(Coroutines.DelayTask(OpenDelay, () =>
                {
                    StageScript.Instance.CurrentRoom.StartFight();
                }));
            }
            else if (opentype < 30)
            {
                StageScript.Instance.SpawnWeapon(base.transform.position, true, random);
                if (WinParticles != null)
                {
                    WinParticles.Play();
                    if (WinParticles.audio != null) WinParticles.audio.Play();
                }
            }
            else if (opentype < 55)
            {
                StageScript.Instance.SpawnAmulet(base.transform.position, true, random);
                if (WinParticles != null)
                {
                    WinParticles.Play();
                    if (WinParticles.audio != null) WinParticles.audio.Play();
                }
            }
            else if (opentype < 80)
            {
                StageScript.Instance.SpawnPerk(base.transform.position, true);
                if (WinParticles != null)
                {
                    WinParticles.Play();
                    if (WinParticles.audio != null) WinParticles.audio.Play();
                }
            }
            else
            {
                StageScript.Instance.SpawnTreasureDrops(base.transform.position, false, random);
                if (WinParticles != null)
                {
                    WinParticles.Play();
                    if (WinParticles.audio != null) WinParticles.audio.Play();
                }
            }
        }

        // The chest model is swapped only after the contents are spawned, once the flight has
        // finished.
        if (ClosedGameObject != null) ClosedGameObject.SetActive(false);
        if (OpenedGameObject != null) OpenedGameObject.SetActive(true);

        if (audio != null)
        {
            audio.Play();
        }

        // This runs on every branch, traps included, so every opened chest is counted.
        GameStats.TreasureOpened();

        //needed to remove player triggers
        enabled = false;
    }
}

class TriggerScript : MonoBehaviour
{
    public event System.Action<Collider, Collider> TriggerEnter;
    
    void OnTriggerEnter(Collider obj)
    {
        // The handler gets this object's own collider first, so one listener can tell several
        // triggers apart.
        if (TriggerEnter != null) TriggerEnter(collider, obj);
    }
}
