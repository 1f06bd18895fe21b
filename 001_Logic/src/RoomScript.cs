using System;
using System.Collections.Generic;
using Lorrevia.Utils;
using UnityEngine;

/// <summary>
/// A room of the level, placed by the stage from its definition's prefab. The prefab holds the two
/// bounds triggers and marker children: "SpawnPoints", "ObeliskPositions" and "ItemSpawn" (their
/// children's positions are used), and "Doors" with the DoorDefinitionScript naming the closed and
/// secret door prefabs. Fight rooms start locked and fight on entry; the others start clear.
/// </summary>
public class RoomScript : MonoBehaviour
{
	public enum RoomStates
	{
		Locked,
		Fighting,
		Clear
	}

	/// <summary>
	/// Set from the game settings: while a fight is on, the other rooms are hidden.
	/// </summary>
	public static bool EnableCullingOnFight;

	public DungeonGenerator.PlacedRoom room;

	public event Action<RoomScript> OnRoomEnter;
	public event Action<RoomScript> OnRoomExit;

	private RoomStates roomState = RoomStates.Clear;
	private bool fightOnEnter;
	private FightScript.FightTypes fightType = FightScript.FightTypes.Wave;
	private FightScript fight;
	private FastRandom random;
	private EnemyDefinition boss;
	private MinimapScript minimap;
	private ShrineScript shrine;
	private bool isVisible;
	private bool culled;
	private bool itemUsed;
	private List<DoorScript> doors = new List<DoorScript>();
	private List<Vector3> spawnPoints = new List<Vector3>();
	private List<Vector3> obeliskPositions = new List<Vector3>();
	private List<Vector3> validPoints = new List<Vector3>();
	private Vector3 itemSpawn;

	public RoomStates RoomState { get { return roomState; } }
	public FightScript Fight { get { return fight; } }
	public EnemyDefinition Boss { get { return boss; } }
	public MinimapScript Minimap { get { return minimap; } }
	public FastRandom Random { get { return random; } }
	public bool IsVisible { get { return isVisible; } }
	public List<Vector3> ObeliskPositions { get { return obeliskPositions; } }
	public Vector3 RoomItemSpawn { get { return itemSpawn; } }

	/// <summary>
	/// Key taken, chest or reward opened, lore read or shrine used; saved with the room.
	/// </summary>
	internal bool ItemUsed { get { return itemUsed || (shrine != null && shrine.Used); } }

	public Vector3 MinPosition { get { return Vector3.Min(Corner(false), Corner(true)); } }
	public Vector3 MaxPosition { get { return Vector3.Max(Corner(false), Corner(true)); } }

	/// <summary>
	/// The room covers its cells, each reaching CellHalfSize from its centre, and the gaps between
	/// its own cells; the prefab's origin is the centre of cell (0, 0).
	/// </summary>
	private Vector3 Corner(bool far)
	{
		Int2 size = room.Definition.Size;
		Vector3 local = far
			? new Vector3((size.x - 1) * StageScript.TileSize + StageScript.CellHalfSize, StageScript.RoomHeight, (size.y - 1) * StageScript.TileSize + StageScript.CellHalfSize)
			: new Vector3(-StageScript.CellHalfSize, 0f, -StageScript.CellHalfSize);
		return transform.TransformPoint(local);
	}

	/// <summary>
	/// A room restored from a save gets its saved state; a used shrine keeps its saved type.
	/// </summary>
	internal void Init(DungeonGenerator.PlacedRoom placedRoom, FastRandom random, EnemyDefinition boss, MinimapScript minimap, RoomStates? savedState, bool savedItemUsed, ShrineActualTypes shrineType)
	{
		this.room = placedRoom;
		this.random = random;
		this.boss = boss;
		this.minimap = minimap;

		spawnPoints = ChildPositions("SpawnPoints");
		obeliskPositions = ChildPositions("ObeliskPositions");
		Transform item = transform.Find("ItemSpawn");
		itemSpawn = item != null ? item.position : transform.position;

		switch (placedRoom.Definition.RoomType)
		{
			case RoomTypes.Small:
			case RoomTypes.Medium:
			case RoomTypes.Big:
				fightOnEnter = true;
				fightType = GameGlobals.GetRoomFightType(random, StageScript.Instance.CurrentLevel);
				break;
			case RoomTypes.Key:
			case RoomTypes.Challenge:
				fightOnEnter = true;
				break;
			case RoomTypes.Obelisk:
				fightOnEnter = true;
				fightType = FightScript.FightTypes.Obelisk;
				break;
		}
		// The exit room stays locked until its boss, called through the portal, is dead.
		roomState = fightOnEnter || placedRoom.Definition.RoomType == RoomTypes.Exit ? RoomStates.Locked : RoomStates.Clear;
		if (savedState.HasValue)
			roomState = savedState.Value == RoomStates.Fighting ? RoomStates.Locked : savedState.Value;
		itemUsed = savedItemUsed;

		shrine = GetComponentInChildren<ShrineScript>();
		if (shrine != null)
		{
			shrine.SetRandom(random);
			if (itemUsed)
				shrine.SetType(shrineType, true);
		}

		TreasureScript treasure = GetComponentInChildren<TreasureScript>();
		if (treasure != null)
		{
			if (itemUsed)
				Destroy(treasure.gameObject);
			else
				treasure.OnOpened += t => itemUsed = true;
		}

		PortalScript portal = GetComponentInChildren<PortalScript>();
		if (portal != null)
			portal.Init(this, roomState == RoomStates.Clear);

		if (roomState == RoomStates.Clear && !itemUsed)
			SpawnReward();
	}

	private List<Vector3> ChildPositions(string name)
	{
		List<Vector3> result = new List<Vector3>();
		Transform parent = transform.Find(name);
		if (parent != null)
		{
			for (int i = 0; i < parent.childCount; i++)
				result.Add(parent.GetChild(i).position);
		}
		return result;
	}

	internal void AddDoor(DoorScript door)
	{
		doors.Add(door);
	}

	/// <summary>
	/// A cleared key room shows its key, a lore room its lore and a cleared challenge room its
	/// reward chest, each on the item spawn.
	/// </summary>
	private void SpawnReward()
	{
		StageScript stage = StageScript.Instance;
		switch (room.Definition.RoomType)
		{
			case RoomTypes.Key:
				SpawnItem(stage.KeyPrefab).GetComponent<IPickupScript>().OnPickedUp += RoomItem_OnPickedUp;
				break;
			case RoomTypes.Lore:
				SpawnItem(stage.LorePrefab).GetComponent<IPickupScript>().OnPickedUp += RoomItem_OnPickedUp;
				break;
			case RoomTypes.Challenge:
				SpawnItem(stage.ChallengeRewardPrefab);
				break;
		}
	}

	private GameObject SpawnItem(string prefab)
	{
		GameObject item = Instantiate(Resources.Load<GameObject>(prefab), itemSpawn, transform.rotation) as GameObject;
		item.transform.parent = transform;
		return item;
	}

	private void RoomItem_OnPickedUp(IPickupScript pickup)
	{
		itemUsed = true;
	}

	/// <summary>
	/// Called by the stage when the challenge reward has been opened here.
	/// </summary>
	internal void SetItemUsed()
	{
		itemUsed = true;
	}

	public void PlayerEntered()
	{
		StageScript.Instance.SetCurrentRoom(this);
		SetVisible();
		if (minimap != null)
			minimap.SetVisited();

		if (OnRoomEnter != null)
			OnRoomEnter(this);

		if (fightOnEnter && roomState == RoomStates.Locked)
			StartFight();
	}

	public void PlayerExited()
	{
		if (OnRoomExit != null)
			OnRoomExit(this);

		StageScript.Instance.RoomExited(this);
	}

	/// <summary>
	/// Wave or scavenge by the room's roll, obelisks in obelisk rooms; a room without a fight of
	/// its own (a treasure room whose chest was a trap) gets a wave.
	/// </summary>
	public void StartFight()
	{
		switch (fightType)
		{
			case FightScript.FightTypes.Scavenge:
				BeginFight(gameObject.AddComponent<ScavengeItemsScript>());
				break;
			case FightScript.FightTypes.Obelisk:
				BeginFight(gameObject.AddComponent<ObeliskFightScript>());
				break;
			default:
				BeginFight(gameObject.AddComponent<WaveScript>());
				break;
		}
	}

	/// <summary>
	/// The doors are already closed by the portal when this is called.
	/// </summary>
	public void StartBossFight()
	{
		BeginFight(gameObject.AddComponent<BossFightScript>());
	}

	private void BeginFight(FightScript newFight)
	{
		// A relocked room fights again with a new fight object.
		if (fight != null)
			Destroy(fight);

		fight = newFight;
		fight.Init(this);
		fight.OnClear += Fight_OnClear;
		roomState = RoomStates.Fighting;
		CloseDoors();
		fight.StartFight();
		StageScript.Instance.RoomFightStarted(this, fight);
	}

	private void Fight_OnClear(FightScript clearedFight)
	{
		roomState = RoomStates.Clear;
		OpenDoors();
		StageScript.Instance.PlayerLogic.Scoring.RoomClear(room.Definition.RoomType);
		StageScript.Instance.RoomFightEnded(this);
		if (!itemUsed)
			SpawnReward();
	}

	/// <summary>
	/// The room fights again on the player's next entry.
	/// </summary>
	public void UnclearRoom()
	{
		if (roomState == RoomStates.Clear && fightOnEnter)
			roomState = RoomStates.Locked;
	}

	public void CloseDoors()
	{
		foreach (DoorScript door in doors)
			door.Close();
	}

	private void OpenDoors()
	{
		foreach (DoorScript door in doors)
			door.Open();
	}

	public void SetVisible()
	{
		if (!isVisible)
		{
			isVisible = true;
			UpdateRenderers();
		}
		if (minimap != null)
			minimap.SetVisible();
	}

	internal void SetCulled(bool value)
	{
		culled = value;
		UpdateRenderers();
	}

	/// <summary>
	/// A room is drawn once seen and while not culled by a fight elsewhere.
	/// </summary>
	private void UpdateRenderers()
	{
		bool show = isVisible && !culled;
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
			r.enabled = show;
	}

	/// <summary>
	/// A spawn point far enough from the player, raised by the enemy's spawn offset, where the
	/// enemy's collider does not hit the level; null when there is none (the caller retries later).
	/// </summary>
	public Vector3? GetValidSpawnPoint(EnemyDefinition enemy)
	{
		Vector3 playerPosition = StageScript.Instance.Player.transform.position;
		float minDistance = GameGlobals.MinPlayerSpawnDistance;

		validPoints.Clear();
		foreach (Vector3 point in spawnPoints)
		{
			Vector3 p = point;
			if (enemy != null)
			{
				p.y += enemy.SpawnYOffset;
				float radius = Mathf.Max(0.1f, Mathf.Max(enemy.ColliderSize.x, enemy.ColliderSize.z) * 0.5f);
				Vector3 top = p + new Vector3(0f, Mathf.Max(radius + 0.05f, enemy.ColliderSize.y - radius), 0f);
				if (Physics.CheckCapsule(p + new Vector3(0f, radius + 0.05f, 0f), top, radius, 1 << GameGlobals.LayerLevel))
					continue;
			}
			if ((p - playerPosition).sqrMagnitude >= minDistance * minDistance)
				validPoints.Add(p);
		}

		if (validPoints.Count == 0)
			return null;

		return GameMath.Random.PickOne(validPoints);
	}
}
