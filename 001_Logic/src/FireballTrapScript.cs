/*
 * Fires projectiles from every listed transform on a repeating timer. OnEnable starts the Trap
 * coroutine and OnDisable stops it. After an optional start delay, randomised between 0 and
 * StartDelay when RandomStart is set, each cycle waits Delay and then fires BurstCount volleys,
 * BurstInterval apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class FireballTrapScript : MonoBehaviour
{
    public List<Transform> Transforms;
    public GameObject Projectile;

    public float Delay = 1f;
    public float StartDelay = 1f;
    public bool RandomStart = true;
    public int BurstCount = 1;
    public float BurstInterval;

	void OnEnable()
	{
        StartCoroutine( Trap() );
	}
    
	void OnDisable()
	{
        StopAllCoroutines();
	}

	IEnumerator Trap()
	{
        if( StartDelay > 0 )
        {
            yield return new WaitForSeconds( StartDelay * ( RandomStart ? Lorrevia.Utils.GameMath.Random.NextFloat( 0f, 1f ) : 1f ) );
        }

        while( true )
        {
            yield return new WaitForSeconds( Delay );

            for( int i = 0; i < BurstCount; ++i )
            {
                foreach( Transform t in Transforms )
                {
                    // The spawn point is pushed 0.05 units along the transform's forward axis.
                    Vector3 position = t.position + t.forward * 0.05f;
                    GameObject newObject = Instantiate( Projectile, position, t.rotation ) as GameObject;
                    newObject.GetComponent<ProjectileScript>().Init( null, Teams.None, position, null, 1f, EnemyStateEffects.None );

                    if( audio != null ) audio.Play();
                }

                // There is no wait after the last volley. For example, BurstCount 3 spends 2 ×
                // BurstInterval before the next Delay.
                if( i < BurstCount - 1 ) yield return new WaitForSeconds( BurstInterval );
            }
        }
    }
}
