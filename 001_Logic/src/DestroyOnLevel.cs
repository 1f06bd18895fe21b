/*
 * Removes this object at Start when the stage's current level equals the set level, or is above it
 * while DestroyIfHigher is true.
 */
using UnityEngine;
using Logic;

public class DestroyOnLevel : MonoBehaviour
{
    public int level = 1;
    public bool DestroyIfHigher = true;

    void Start()
    {
        if (StageScript.Instance.CurrentLevel == level)
        {
            Destroy(gameObject);
        }
        else if (DestroyIfHigher && StageScript.Instance.CurrentLevel > level)
        {
            Destroy(gameObject);
        }
    }
}
