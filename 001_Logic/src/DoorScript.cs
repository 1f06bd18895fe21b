/*
 * Gates passage between a room and its connected room with a three-state door. Trigger contact
 * makes the room visible and disables both collision objects when the door is ready to open. A
 * secret door must first be broken. Open and Close change this door and its partner together.
 */
using UnityEngine;
using System;

public class DoorScript : MonoBehaviour
{
	public RoomScript room;
	public DoorDefinition door;
	public RoomScript connectedRoom;
	public DoorScript connectedDoor;
	public bool isSecret;
	
	public enum DoorState
	{
		Closed,
		ReadyToOpen,
		Opened
	};

	/// <summary>
	/// Doors start ready to open, so contact alone opens them until Close is called.
	/// </summary>
	DoorState state = DoorState.ReadyToOpen;
	bool broken = false;

	GameObject corridor;
	MinimapScript minimap;
	GameObject collision;
	GameObject insideCollision;
	public GameObject Corridor{
		get{ return corridor; }
	}
	public void SetCorridor(GameObject corridor)
	{
		this.corridor = corridor;
	}
	
	public DoorState State
	{
		get { return state; }
	}
	
	/// <summary>
	/// Both child collision objects are cached only if both are found by name.
	/// </summary>
	private void Start() {
		Transform transCol = transform.Find("Collision");
		Transform insideCol = transform.Find("InsideCollision");
		if (transCol && insideCol) {
			collision = transCol.gameObject;
			insideCollision = insideCol.gameObject;
		} else {
			Debug.LogError("Door has not the required collision objects!");
		}
		if (isSecret) {
			BreakableScript script = this.GetComponentInChildren<BreakableScript>();
			if (script == null) {
				Debug.LogWarning("Secret door without BreakableScript!");
			} else {
				script.OnBreak += new Action(OnBreak);
			}
		}
	}

	private void OnBreak() {
		broken = true;
	}

	private void OnTriggerEnter(Collider c)
	{
		// Ignores colliders whose parent is not the player; a collider with no parent passes.
		if (c.transform.parent != null &&
			c.transform.parent.gameObject != StageScript.Instance.Player) {
			return;
		}
		if (isSecret && !broken) {
			return;
		}
		if (State == DoorState.ReadyToOpen)
		{
			room.SetVisible();
			state = DoorState.Opened;
			
			collision.SetActive(false);
			insideCollision.SetActive(false);
			
			// The minimap is marked visited only once both rooms are visible.
			if (room.IsVisible && connectedRoom.IsVisible && minimap != null) {
				minimap.SetVisited();
			}
		}
	}
	
	/// <summary>
	/// Re-running the enter logic each frame opens the door for a player already inside once Open
	/// or a break makes it eligible.
	/// </summary>
	private void OnTriggerStay( Collider c )
	{
		OnTriggerEnter( c );	
	}

	public void SetMinimap(MinimapScript ms) {
		this.minimap = ms;
	}

	/// <summary>
	/// Also changes connectedDoor, so both sides of the passage switch together.
	/// </summary>
	public void Open()
	{
		_Open();
		connectedDoor._Open();
	}
	void _Open()
	{
		//if the door was closed, make it ready to open
		if (this.State == DoorState.Closed) {
			this.state = DoorState.ReadyToOpen;
		}
	}
	
	public void Close()
	{
		_Close();
		connectedDoor._Close();
	}
	/// <summary>
	/// An already closed door is left unchanged; otherwise collision is re-enabled.
	/// </summary>
	void _Close()
	{
		//close the door only if it was opened or ready to open
		if (this.State != DoorState.Closed) {
			this.state = DoorState.Closed;
			collision.SetActive(true);
			insideCollision.SetActive(true);
		}
	}
	public void SetVisible() {
		if (minimap != null) {
			minimap.SetVisited();
		}
	}
}
