/*
 * When a collider tagged Player leaves this trigger, the RoomScript on the parent object is told
 * that the player exited.
 */
using UnityEngine;


internal class RoomBoundsTrigger : MonoBehaviour
{
    RoomScript roomScript;


    void Awake()
    {
        roomScript = transform.parent.GetComponent<RoomScript>();
    }


    void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Player")
        {
            roomScript.PlayerExited();
        }
    }
}
