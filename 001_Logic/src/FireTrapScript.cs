/*
 * Runs a fire trap in an endless loop of warning, burning and idle phases inside the Trap
 * coroutine. OnEnable starts the coroutine and OnDisable stops it. The coroutine sets the shared
 * state field, shows and hides the warning and fire objects, and toggles the required
 * PeriodicHurtScript and the collider. Update reads state and the hurt script's enabled flag to
 * fade the fire loop audio in and out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lorrevia.Utils;
using Lorrevia.GameUtils;

/// <summary>
/// Need PeriodicHurScript, enables it periodically.
/// </summary>
[RequireComponent(typeof(PeriodicHurtScript))]
class FireTrapScript : MonoBehaviour
{
    public float Delay = 8f;
    public float WarningTime = 1f;
    public float ActiveTime = 3f;
    
    public GameObject ActiveObject;
    public GameObject WarningObject;

    public AudioClip WarningAudio;
    public AudioClip FireLoopAudio;

    enum TrapStates { Idle, Warning, Active }
    TrapStates state;
    PeriodicHurtScript hurtScript;

    /// <summary>
    /// Objects that have a particle system are played or stopped instead of being activated or
    /// deactivated.
    /// </summary>
    private void setActive( GameObject obj, bool active )
    {
        if( obj.particleSystem != null )
        {
            if( active ) obj.particleSystem.Play();
            else obj.particleSystem.Stop();
        }
        else obj.SetActive( active );
    }

    private void enableCollision( bool enabled )
    {
        hurtScript.enabled = enabled;
        if( collider != null ) collider.enabled = enabled;
    }

	void Awake()
	{
        hurtScript = GetComponent<PeriodicHurtScript>();

        // This scales Delay once per instance, e.g. 8 × 1.1 = 8.8 s. The coroutine applies more
        // random factors on top of it.
        Delay *= GameMath.Random.NextFloat( 0.8f, 1.2f );
	}

	void OnEnable()
	{
        setActive( ActiveObject, false );
        enableCollision( false );
        StartCoroutine( Trap() );
	}
    
	void OnDisable()
	{
        // Only the looping fire clip is stopped here. A one-shot warning clip is left to play out.
        if( audio.loop ) audio.Stop();

        StopAllCoroutines();
        setActive( ActiveObject, false );
        enableCollision( false );
	}

    void Update()
    {
        // state starts as Idle, so fading already runs before the first warning. During Warning
        // the one-shot clip is left at full volume.
        if( state == TrapStates.Active || state == TrapStates.Idle )
        {
            // Volume
            if( StageScript.Instance != null && StageScript.Instance.IsPaused )
            {
                audio.volume = 0;
            }
            else
            {
                // Each frame, volume moves part of the way toward 1 while burning and toward 0
                // otherwise. At 60 fps, t ≈ 0.0167 × 7 ≈ 0.12. The fire loop starts at volume 0,
                // so this fades it in, and after fire off it fades out until the Stop below.
                audio.volume = Mathf.Lerp( audio.volume, hurtScript.enabled ? 1 : 0, Time.smoothDeltaTime * 7 );

                if( audio.volume <= 0.01f )
                {
                    audio.Stop();
                }
            }
        }
    }

	IEnumerator Trap()
	{
        // The first wait is a random share of Delay, e.g. 8.8 × 0.5 = 4.4 s.
        yield return new WaitForSeconds( Delay * GameMath.Random.NextFloat( 0.25f, 0.75f ) );

        while( true )
        {
            // Warning

            state = TrapStates.Warning;
            setActive( WarningObject, true );

            audio.Stop();
            audio.clip = WarningAudio;
            audio.loop = false;
            audio.volume = 1;
            audio.pitch = 1 + GameMath.Random.NextFloat( -0.1f, 0.1f );
            audio.Play();

            yield return new WaitForSeconds( WarningTime );
        
            // Fire on

            state = TrapStates.Active;
            setActive( ActiveObject, true );
            enableCollision( true );
        
            audio.Stop();
            audio.clip = FireLoopAudio;
            audio.loop = true;
            audio.pitch = 1 + GameMath.Random.NextFloat( -0.15f, 0.15f );
            audio.volume = 0;
            audio.Play();

            yield return new WaitForSeconds( ActiveTime );
        
            // Fire off

            state = TrapStates.Idle;
            enableCollision( false );
            setActive( ActiveObject, false );
            // The warning object stays shown through the burning phase and is hidden only here.
            setActive( WarningObject, false );

            // Idle gap before the next warning, e.g. 8.8 × 0.8–1.2 gives 7.04–10.56 s.
            yield return new WaitForSeconds( Delay * GameMath.Random.NextFloat( 0.8f, 1.2f ) );
        }
    }
}
