/*
 * Holds a public list of EnemyBehaviour references and nothing else.
 */
using UnityEngine;
using System.Collections.Generic;

internal class BossSpawnScript : MonoBehaviour
{
    public List<EnemyBehaviour> Bosses = new List<EnemyBehaviour>();
}
