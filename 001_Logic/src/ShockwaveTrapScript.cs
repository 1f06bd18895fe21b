/*
 * Periodically releases a shockwave at the trap's position. OnEnable resets the effects and starts
 * the Trap coroutine by name, and OnDisable stops the audio, hides the effects and stops the
 * coroutine. Each cycle plays a looping warning sound and shows WarnFX and WarnDamage for
 * WarnTime. It then plays the shoot sound, shows ShootFX and spawns a Shockwave object. State
 * reports SettingOff during the warning and Idle between cycles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lorrevia.Utils;

[RequireComponent(typeof(AudioSource))]
public class ShockwaveTrapScript : MonoBehaviour
{
    public GameObject WarnFX;
    public GameObject ShootFX;
    public GameObject Shockwave;
    public GameObject WarnDamage;

    public AudioClip WarnSound;
    public AudioClip ShootSound;

    public float MinDelay = 3f;
    public float MaxDelay = 5f;

    public float WarnTime = 0.5f;

    public enum TrapStates { Idle, SettingOff }
    TrapStates state;

    public TrapStates State { get { return state; } }

    void OnEnable()
    {
        audio.Stop();

        WarnFX.SetActive( false );
        WarnDamage.SetActive( false );
        ShootFX.SetActive( false );

        StartCoroutine( "Trap" );
    }

    void OnDisable()
    {
        audio.Stop();

        WarnFX.SetActive( false );
        WarnDamage.SetActive( false );
        ShootFX.SetActive( false );
        
        StopAllCoroutines();
    }

    IEnumerator Trap()
    {
        // The first cycle begins after 0 to half of MinDelay, e.g. 0–1.5 s with MinDelay 3.
        yield return new WaitForSeconds( MinDelay * GameMath.Random.NextFloat( 0f, 0.5f ) );

        while( true )
        {
            state = TrapStates.SettingOff;

            // ShootFX from the previous cycle stays on through the idle wait and is turned off
            // only when the next warning starts.
            ShootFX.SetActive( false );

            audio.clip = WarnSound;
            audio.loop = true;
            audio.pitch = Random.Range( 0.95f, 1.05f );
            audio.Play();

            WarnDamage.SetActive( true );
            WarnFX.SetActive( true );
            if( WarnFX.particleSystem != null ) WarnFX.particleSystem.Play();
            yield return new WaitForSeconds( WarnTime );
            if( WarnFX.particleSystem != null ) WarnFX.particleSystem.Stop();
            WarnFX.SetActive( false );
            WarnDamage.SetActive( false );
            
            // The warning loop must be stopped before the clip is swapped to the one-shot shoot
            // sound.
            audio.Stop();
            audio.clip = ShootSound;
            audio.loop = false;
            audio.pitch = Random.Range( 0.95f, 1.05f );
            audio.Play();

            ShootFX.SetActive( true );
            if( ShootFX.particleSystem != null ) ShootFX.particleSystem.Play();

            // The shockwave is spawned 0.05 above the trap's origin with no rotation.
            GameObject newObject = Instantiate( Shockwave, transform.position + new Vector3( 0, 0.05f, 0 ), Quaternion.identity ) as GameObject;
            newObject.GetComponent<ShockwaveScript>().Init( null, Teams.None, null, 1f, EnemyStateEffects.None );

            state = TrapStates.Idle;

            // The gap after each shot is a random value between MinDelay and MaxDelay.
            yield return new WaitForSeconds( GameMath.Random.NextFloat( MinDelay, MaxDelay ) );
        }
    }
}
