/*
 * A chest that opens when the player touches it. Awake shows the closed model, stops both particle
 * systems and seeds its own FastRandom from the stage's current seed. The first qualifying trigger
 * sets opened, starts the Fly coroutine and raises OnOpened. Fly lifts and spins the chest object,
 * then runs Open, which rolls two weighted rewards, switches to the opened model, plays the
 * effects, notifies the stage and disables the component. The opened flag keeps later triggers
 * from repeating this sequence.
 */
using Logic.Amulets;
using Lorrevia.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class ChallengeRewardScript : MonoBehaviour
{
    private enum RewardType
    {
        Weapon,
        Amulet,
        Perk,
        Drop,
    }

    /// <summary>
    /// FlyTime is the length of the rise in seconds, and FlyHeight is how far it rises in world
    /// units.
    /// </summary>
    private float FlyTime = 2.1f;
    private float FlyHeight = 0.5f;
    private float OpenDelay = 1.5f;

    /// <summary>
    /// Scales the spin: each frame adds deltaTime × elapsed × this value in degrees around Y, so
    /// the spin speeds up as the flight goes on.
    /// </summary>
    private float FlyRotationSpeed = 190.0f;

    public GameObject ClosedGameObject = null;
    public GameObject OpenedGameObject = null;

    public ParticleSystem FlyParticles = null;
    public ParticleSystem WinParticles = null;

    public Transform FlyObject = null;

    public event Action<ChallengeRewardScript> OnOpened;

    private bool opened = false;

    private FastRandom random;

    // Use this for initialization
    void Awake()
    {
        if (ClosedGameObject != null)
        {
            ClosedGameObject.SetActive(true);
        }

        if (OpenedGameObject != null)
        {
            OpenedGameObject.SetActive(false);
        }

        if (FlyParticles != null)
        {
            FlyParticles.Stop();
        }

        if (WinParticles != null)
        {
            WinParticles.Stop();
        }

        if (FlyObject == null)
        {
            FlyObject = transform;
        }

        // Copies the stage's current seed, then advances the stage generator once, so this chest
        // has its own sequence and later users of the stage generator draw further along.
        random = new FastRandom(StageScript.Instance.Random.CurrentSeed);
        StageScript.Instance.Random.Next();
    }

    void OnTriggerEnter(Collider c)
    {
        if (opened)
        {
            return;
        }

        // Rejects a collider whose parent exists but is not the player object; a collider with no
        // parent passes this check.
        if ((c.transform.parent != null) && (c.transform.parent.gameObject != StageScript.Instance.Player)) //Sanity check
        {
            return;
        }

        // Set before the coroutine starts, so triggers that fire again during the flight return
        // early.
        opened = true;

        StartCoroutine(Fly());

        if (OnOpened != null)
        {
            OnOpened(this);
        }
    }

    private IEnumerator Fly()
    {
        float start = Time.time;
        float elapsed = 0.0f;
        float delta = 0.0f;

        Vector3 startPos = FlyObject.position;
        Vector3 endPos = FlyObject.position + new Vector3(0.0f, FlyHeight, 0.0f);

        if (FlyParticles != null)
        {
            FlyParticles.Play();

            if (FlyParticles.audio != null)
            {
                FlyParticles.audio.Play();
            }
        }

        do
        {
            // The loop checks its condition after each frame, so the last pass has elapsed past
            // FlyTime, delta clamped to 1, and the object lands exactly at endPos.
            elapsed = Time.time - start;
            // Eases in by cubing the clamped progress. Halfway through (1.05 s of 2.1 s), delta is
            // 0.5³ = 0.125, so most of the rise happens near the end.
            delta = Mathf.Pow(Mathf.Clamp01(elapsed / FlyTime), 3.0f);

            Quaternion rot = FlyObject.localRotation;
            rot.eulerAngles += new Vector3(0.0f, Time.deltaTime * elapsed * FlyRotationSpeed);
            FlyObject.localRotation = rot;

            FlyObject.position = Vector3.Lerp(startPos, endPos, delta);

            yield return null;
        }
        while (elapsed <= FlyTime);

        if (FlyParticles != null)
        {
            FlyParticles.Stop();
        }

        // Open is chained with yield, so Fly finishes only when Open has finished.
        yield return StartCoroutine(Open());
    }

    private IEnumerator Open()
    {
        // Sends Tremble with a (5, 5) pair to the player; DontRequireReceiver means no error if no
        // component handles it.
        StageScript.Instance.Player.SendMessage("Tremble", new KeyValuePair<float, float>(5.0f, 5.0f), SendMessageOptions.DontRequireReceiver);

        Vector3 spawnPosition = transform.position + new Vector3(0.0f, 1.0f, 0.0f);
        // Items spawned here are parented under the current room when there is one; otherwise they
        // get a null parent.
        Transform roomTransform = null;

        if (StageScript.Instance.CurrentRoom != null)
        {
            roomTransform = StageScript.Instance.CurrentRoom.transform;
        }

        // The first roll contains only Amulet (weight 35) and Perk (weight 25), so it yields one
        // of these two.
        List<KeyValuePair<float, RewardType>> chances = new List<KeyValuePair<float, RewardType>>();
        chances.Add(new KeyValuePair<float, RewardType>(35.0f, RewardType.Amulet));
        chances.Add(new KeyValuePair<float, RewardType>(25.0f, RewardType.Perk));

        RewardType reward = random.RandomSelect(chances);

        switch (reward)
        {
            case RewardType.Amulet:
                // The amulet pick draws from this chest's own random; the perk call takes no
                // random.
                GameObject amulet = StageScript.Instance.SpawnAmulet(spawnPosition, true, random);
                amulet.transform.parent = roomTransform;
                break;

            case RewardType.Perk:
                GameObject perk = StageScript.Instance.SpawnPerk(spawnPosition, true);
                perk.transform.parent = roomTransform;
                break;
        }

        // Waits a quarter second between spawning the first reward and the second.
        yield return new WaitForSeconds(0.25f);

        // The list is reused for a second, separate roll between a weapon and treasure drops, both
        // at weight 20.
        chances.Clear();

        chances.Add(new KeyValuePair<float, RewardType>(20.0f, RewardType.Weapon));
        chances.Add(new KeyValuePair<float, RewardType>(20.0f, RewardType.Drop));

        reward = random.RandomSelect(chances);

        switch (reward)
        {
            case RewardType.Weapon:
                GameObject weapon = StageScript.Instance.SpawnWeapon(spawnPosition, true, random);
                weapon.transform.parent = roomTransform;
                break;

            case RewardType.Drop:
                // Treasure drops are not parented to the room, unlike the single items above.
                StageScript.Instance.SpawnTreasureDrops(spawnPosition, false, random);
                break;
        }

        if (WinParticles != null)
        {
            WinParticles.Play();

            if (WinParticles.audio != null)
            {
                WinParticles.audio.Play();
            }
        }

        if (ClosedGameObject != null)
        {
            ClosedGameObject.SetActive(false);
        }

        if (OpenedGameObject != null)
        {
            OpenedGameObject.SetActive(true);
        }

        if (audio != null)
        {
            audio.Play();
        }

        // Notifies the stage after the model switch, then disables this component.
        StageScript.Instance.ChallengeRewardOpen();

        enabled = false;
    }
}
