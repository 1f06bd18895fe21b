/*
 * CorridorDefinitionScript only carries a room theme set in the Inspector and removes itself on
 * wake. CorridorScript shows a corridor's children while the stage's current room is one of the
 * two rooms its connection joins, or while there is no current room, and hides them otherwise.
 * Init must set the connection before the culling coroutine's first check, which comes after a
 * short random delay and then repeats every quarter second.
 */
using UnityEngine;
using Lorrevia.Utils;
using System.Collections;

public class CorridorDefinitionScript : MonoBehaviour
{
	public RoomThemes RoomTheme;

    void Awake()
    {
        Destroy(this);
    }
}

internal class CorridorScript : MonoBehaviour
{
	private StageScript stage;
	private DungeonGenerator.RoomConnection connection;
	private bool isCulled;

	public void Init(DungeonGenerator.RoomConnection connection)
	{
		this.connection = connection;
	}

	void Awake()
	{
		stage = GameObject.Find("Stage").GetComponent<StageScript>();
	}

	void Start()
	{
		StartCoroutine(CullRoomBasedOnPlayer());
	}

	IEnumerator CullRoomBasedOnPlayer()
	{
		// The first wait is jittered to between 0.18 and 0.22 seconds, so corridors started
		// together do not all poll on the same frame.
		yield return new WaitForSeconds(0.2f * GameMath.Random.NextFloat(0.9f, 1.1f));

		while (true)
		{
			bool cullRoom = true;

			RoomScript rs = stage.CurrentRoom;

			if(rs != null)
			{
				var room = rs.room;

				if(room == connection.Room1 || room == connection.Room2)
				{
					cullRoom = false;
				}
				else
				{
					cullRoom = true;
				}
			}
			else
			{
				// With no current room, nothing is hidden.
				cullRoom = false;
			}

			// Children are toggled only when the culled state changes, not on every poll.
			if(cullRoom != this.isCulled)
			{
				for (int i = 0; i < transform.childCount; i++)
					transform.GetChild(i).gameObject.SetActive(!cullRoom);

				this.isCulled = cullRoom;
			}

			yield return new WaitForSeconds(0.25f);
		}
	}
}
