/*
 * Takes an instance of the named prefab from GameObjectPool and places it where a collider enters
 * or leaves this trigger, depending on OnEnter and OnExit.
 */
using UnityEngine;

public class SpawnOnTrigger : MonoBehaviour
{
    public string PrefabName;
    public bool OnEnter = true;
    public bool OnExit = true;

    private void OnTriggerEnter(Collider other)
    {
        if (!OnEnter)
        {
            return;
        }

        // There is no tag filter, so any collider spawns an instance.
        GameObject g = GameObjectPool.Instance.Grab(PrefabName);

        g.transform.position = other.transform.position;
    }

    private void OnTriggerExit(Collider other)
    {
        if (!OnExit)
        {
            return;
        }

        GameObject g = GameObjectPool.Instance.Grab(PrefabName);

        g.transform.position = other.transform.position;
    }
}
