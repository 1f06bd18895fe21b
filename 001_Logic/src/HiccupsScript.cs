/*
 * Makes the player jump over and over, waiting a random time between MinInterval and MaxInterval
 * seconds before each jump, from an endless coroutine started in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lorrevia.Utils;

class HiccupsScript : MonoBehaviour
{
    public float MinInterval = 1.5f;
    public float MaxInterval = 3.5f;

    void Start()
    {
        StartCoroutine( DoHiccups() );
    }

    IEnumerator DoHiccups()
    {
        while( true )
        {
            yield return new WaitForSeconds( GameMath.Random.NextFloat( MinInterval, MaxInterval ) );
            StageScript.Instance.PlayerMove.Jump();
        }
    }
}
