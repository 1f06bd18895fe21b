/*
 * Makes a group of spike traps rise together. When anything enters an idle trap's trigger, every
 * sibling under the same parent that has this script is set off. Each trap waits Delay, plays the
 * appear animation, stays up for ActiveTime, plays the disappear animation and returns to Idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lorrevia.Utils;

/// <summary>
/// Details of appear/disappear animation can be set in the animator
/// </summary>
class SpikeTrapScript : MonoBehaviour
{
    const string ANIM_APPEAR = "SpikeAppear";
    const string ANIM_DISAPPEAR = "SpikeDisappear";

    enum TrapStates { Idle, SettingOff, Active }
    TrapStates state;

    public float Delay = 1f;
    public float ActiveTime = 1f;

    public AudioClip SfxAppear, SfxDisappear, SfxWarning;

	void OnEnable()
	{
        state = TrapStates.Idle;
        // OnEnable resets the trap to Idle in the retracted pose, so it can be triggered again
        // after being re-enabled.
        animation.Play( ANIM_DISAPPEAR );
	}
    
    void OnTriggerEnter( Collider obj )
    {
        // Set off other traps
        if( state == TrapStates.Idle )
        {
            Transform parent = transform.parent;

            for( int i = 0; i < parent.childCount; ++i )
            {
                SpikeTrapScript trap = parent.GetChild( i ).GetComponent<SpikeTrapScript>();

                if( trap != null )
                {
                    // Only the trap that was entered plays sounds, so a group produces one set of
                    // sounds instead of one per trap.
                    trap.SetOff( trap == this ); 
                }
            }
        }
    }

    private void SetOff( bool playSound )
    {
        // Leaving Idle right away stops further trigger entries on this trap from setting the
        // group off again until its cycle ends.
        state = TrapStates.SettingOff;
        StartCoroutine( Trap( playSound ) );
    }

    private void playSfx( AudioClip clip, float pitchVariation )
    {
        if( clip != null && audio != null )
        {
            audio.clip = clip;
            audio.pitch = 1 + GameMath.Random.NextFloat( -pitchVariation, pitchVariation );
            audio.Play();
        }
    }

	IEnumerator Trap( bool playSound )
	{
        if( playSound ) playSfx( SfxWarning, 0.05f );

        yield return new WaitForSeconds( Delay );
        
        state = TrapStates.Active;
        animation.Play( ANIM_APPEAR );

        if( playSound ) playSfx( SfxAppear, 0.2f );

        yield return new WaitForSeconds( ActiveTime );
        
        animation.Play( ANIM_DISAPPEAR );

        if( playSound ) playSfx( SfxDisappear, 0.1f );
        
        // Returning to Idle only here keeps the trap from being retriggered while the spikes are
        // up or retracting.
        state = TrapStates.Idle;
	}
}
