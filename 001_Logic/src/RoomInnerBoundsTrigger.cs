using UnityEngine;


/// <summary>
/// Inner room trigger; it reports the player entering or kills living enemies that leave it. Its
/// parent must hold a RoomScript.
/// </summary>
internal class RoomInnerBoundsTrigger : MonoBehaviour
{
    /// <summary>
    /// The player's box lies short of the doors, so that they close behind him; the enemies' box is
    /// the floor inside the walls, so that an enemy against a wall is still in the room.
    /// </summary>
    public bool PlayerEntry;

    RoomScript roomScript;


    void Awake()
    {
        roomScript = transform.parent.GetComponent<RoomScript>();
    }


    void OnTriggerEnter(Collider collider)
    {
        if (PlayerEntry && collider.tag == "Player")
        {
            roomScript.PlayerEntered();
        }
    }


    void OnTriggerExit(Collider collider)
    {
        var enemy = collider.GetComponent<EnemyBehaviour>();

        if (!PlayerEntry && enemy != null
            && enemy.State == EnemyBehaviour.EnemyState.Alive)
        {
            Debug.Log("Auto-killing " + collider.name);
            // Only enemies in the Alive state are killed, so enemies already dying are not killed
            // twice.
            enemy.Kill(true);
        }
    }
}
