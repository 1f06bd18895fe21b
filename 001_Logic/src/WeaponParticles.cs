/*
 * Shows and hides a weapon's effect, which can be a particle system, a renderer, legacy
 * animations, a sound and optionally the child objects, according to the weapon's state. Update
 * calls Show while the weapon is in EnabledOn and Hide otherwise, fading looped audio out first;
 * the hidden flag means each call acts only on a change. With EnableEachShot set and EnabledOn set
 * to Shooting, the effect restarts on each OnFire event instead of staying on for the whole state.
 */
using System;
using UnityEngine;

public class WeaponParticles : MonoBehaviour
{
    public WeaponScript Weapon;
    public WeaponScript.WeaponStates EnabledOn = WeaponScript.WeaponStates.Shooting;
    public bool EnableEachShot;
    public bool AutoEnableChildren;

    /// <summary>
    /// The inspector volume, kept so that pause muting and the fade-out can be undone while the
    /// effect is shown.
    /// </summary>
    private float volume;
    private bool hidden = false;

    private Animation anim;

    void Start()
    {
        if (Weapon == null)
        {
            // If no weapon is assigned, it is searched for up the parent chain.
            Weapon = NGUITools.FindInParents<WeaponScript>(transform);
        }

        if (EnableEachShot)
        {
            Weapon.OnFire += Weapon_OnFire;
        }

        if (audio != null)
        {
            volume = audio.volume;
        }

        // Hide runs before anim is looked up, so this first Hide does not rewind it.
        Hide();
        anim = GetComponentInChildren<Animation>();
    }

    private void Weapon_OnFire()
    {
        // Hide followed by Show forces a restart even when the effect is already visible, because
        // Show does nothing unless hidden is set.
        Hide();
        Show();
    }

    private void Show()
    {
        if (!hidden)
        {
            return;
        }

        hidden = false;

        if (particleSystem != null)
        {
            particleSystem.Play();
        }
        else if (renderer != null)
        {
            renderer.enabled = true;
        }

        if (animation != null)
        {
            animation.Play();
        }

        if (anim != null)
        {
            anim.Play();
        }

        if (audio != null)
        {
            audio.pitch = Lorrevia.Utils.GameMath.Random.NextFloat(0.95f, 1.05f);
            audio.Play();
        }

        if (AutoEnableChildren)
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

    private void Hide()
    {
        if (hidden)
        {
            return;
        }

        hidden = true;

        // Child animation is reset to its first frame and stopped, except in per-shot mode.
        if (anim != null && !EnableEachShot)
        {
            anim.Rewind();
            anim.Sample();
            anim.Stop();
        }

        if (particleSystem != null)
        {
            particleSystem.Stop();
        }
        else if (animation == null && renderer != null)
        {
            renderer.enabled = false;
        }

        if (AutoEnableChildren)
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    private void Update()
    {
        // Looped audio is muted while the game is paused and set back to the stored volume
        // otherwise.
        if (!hidden && audio != null && audio.loop)
        {
            audio.volume = StageScript.Instance.IsPaused ? 0.0f : volume;
        }

        if (Weapon.WeaponState == EnabledOn)
        {
            // In the Shooting state without per-shot mode, the effect stays on for the whole
            // state; with per-shot mode, only OnFire shows it.
            if (Weapon.WeaponState == WeaponScript.WeaponStates.Shooting)
            {
                if (!EnableEachShot)
                {
                    Show();
                }
            }
            else
            {
                Show();
            }
        }
        else
        {
            if (audio != null && audio.loop)
            {
                // Each frame the looped audio loses about 4·dt of its volume, roughly 6.7% at 60
                // fps, and it stops once it drops to 0.01 or below.
                audio.volume = Mathf.Lerp(audio.volume, 0.0f, Time.deltaTime * 4.0f);

                if (audio.volume <= 0.01f)
                {
                    audio.Stop();
                }
            }

            Hide();
        }
    }
}
