/*
 * At most every 0.2 seconds, applies its configured enemy state to each living enemy within Range
 * of this object, e.g. an enemy 8 units away with the default Range of 10.
 */
using Logic;
using UnityEngine;
using System.Collections.Generic;

class PlayerEffectAura : MonoBehaviour
{
    private const float COOLDOWN_TIME = 0.2f;

    public EnemyStateEffects EffectState;
    public float Range = 10;

    private float lastAttempt;

    private void Update()
    {
        if (Time.time - lastAttempt < COOLDOWN_TIME)
            return;

        lastAttempt = Time.time;

        List<GameObject> enemies = StageScript.Instance.EnemiesAlive;
        if (enemies == null)
            return;

        Vector3 pos = transform.position;
        foreach (GameObject go in enemies)
        {
            if (Vector3.Distance(go.transform.position, pos) <= this.Range)
                go.GetComponent<EnemyBehaviour>().ApplyState(EffectState);
        }

    }
}
