using UnityEngine;


/// <summary>
/// Inner room trigger; it reports the player entering and kills living enemies that leave it. Its
/// parent must hold a RoomScript.
/// </summary>
internal class RoomInnerBoundsTrigger : MonoBehaviour
{
    RoomScript roomScript;


    void Awake()
    {
        roomScript = transform.parent.GetComponent<RoomScript>();
    }


    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            roomScript.PlayerEntered();
        }
    }


    void OnTriggerExit(Collider collider)
    {
        var obj = collider.GetComponent<EnemyBehaviour>();

        if (obj != null
            && obj.State == EnemyBehaviour.EnemyState.Alive)
        {
            Debug.Log("Auto-killing " + collider.name);
            // Only enemies in the Alive state are killed, so enemies already dying are not killed
            // twice.
            obj.Kill(true);
        }
    }
}
