using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Logic.Amulets;
using Logic.CharacterClasses;
using Logic.Shrine;
using Lorrevia.Game.Scores;
using Lorrevia.Game.Storage;
using Lorrevia.GameUtils.Mode;
using Lorrevia.Utils;
using UnityEngine;
using Amulet = Logic.Amulets.Amulet;
using RoomModifier = Logic.RoomModifier.RoomModifier;
using RoomModifierManager = Logic.RoomModifier.RoomModifierManager;

/// <summary>
/// The "Stage" object runs a game from its first level to its end: it creates the player, builds
/// each level from the generated dungeon, follows the current room and fight, spawns the drops and
/// plays the short sequences (boss, treasure, shrine, secret). It is kept across scene loads for the
/// whole run; the copy that a reloaded "Stage" scene brings only tells it to build the next level.
/// </summary>
public class StageScript : MonoBehaviour
{
	public enum StageState
	{
		Playing,
		Paused,
		BossAppearing,
		OpeningTreasure,
		ShowingShrine,
		ShowingSecret,
		Ended
	}

	/// <summary>
	/// The dungeon grid in world units: cells are TileSize apart, a room reaches CellHalfSize from
	/// its cells' centres and the rest of the gap is corridor.
	/// </summary>
	internal const float TileSize = 64f;
	internal const float CellHalfSize = 20f;
	internal const float RoomHeight = 10f;
	/// <summary>
	/// The minimap tiles lie this far below the level.
	/// </summary>
	internal const float MinimapHeight = -200f;

	private const string SaveFile = "savegame.xml";
	private const float EndRunDelay = 3f;

	public string PlayerPrefab = "Player";
	public string PickupFolder = "Pickups/";
	public string AmuletPickupPrefab = "Pickups/Amulet";
	public string PerkPickupPrefab = "Pickups/Perk";
	public string CorridorFolder = "Corridors/";
	public string DoorPrefab = "Stage/Door";
	public string KeyPrefab = "Pickups/Key";
	public string LorePrefab = "Pickups/Lore";
	public string ChallengeRewardPrefab = "Stage/ChallengeReward";
	public string LightSettingsFolder = "LightSettings/";

	private static StageScript instance;
	private static XElement pendingSave;
	private static bool resumeGameReady;

	public event Action OnStartLevel;
	public event Action<RoomScript, FightScript> OnStartRoomFight;
	public event Action<EnemyBehaviour> OnEnemySpawned;
	public event Action OnStartRoomBossFightSequence;
	public event Action OnEndRoomBossFightSequence;
	public event Action OnStartOpenTreasureSequence;
	public event Action OnEndOpenTreasureSequence;
	public event Action<string> OnStartSecretSequence;
	public event Action OnEndSecretSequence;
	public event Action<ShrineEffect> OnStartShrineSequence;
	public event Action OnEndShrineSequence;
	public event Action OnBrokeThing;

	private StageState state = StageState.Playing;
	private StageState stateBeforePause;
	private bool disabled;
	private bool loadingNextLevel;
	private int currentLevel;
	private GameDifficulty difficulty;
	private CharacterClass characterClass;
	private FastRandom random;
	private int levelSeed;
	private float levelStartTime;
	private bool wonGame;
	private bool showHUD = true;
	private float damageBoost = 1f;
	private float healthBoost = 1f;
	private float speedBoost = 1f;
	private float championChanceBoost = 1f;
	private int damageDealt;
	private int damageTaken;

	private GameObject player;
	private PlayerLogicScript playerLogic;
	private PlayerMoveScript playerMove;
	private DungeonGenerator.Dungeon dungeon;
	private List<RoomScript> rooms = new List<RoomScript>();
	private RoomScript currentRoom;
	private FightScript currentWave;
	private StageLightingSettings levelLightSettings;
	private List<GameObject> noEnemies = new List<GameObject>();

	private Dictionary<WeaponDefinition, int> spawnedWeapons = new Dictionary<WeaponDefinition, int>();
	private Dictionary<Amulet, int> spawnedAmulets = new Dictionary<Amulet, int>();
	private Dictionary<RoomModifier, int> spawnedModifiers = new Dictionary<RoomModifier, int>();
	private Dictionary<ShrineEffect, int> spawnedShrines = new Dictionary<ShrineEffect, int>();
	private Dictionary<EnemyDefinition, int> spawnedBosses = new Dictionary<EnemyDefinition, int>();

	public static StageScript Instance { get { return instance; } }
	public static bool HasInstance { get { return instance != null; } }

	/// <summary>
	/// Set once PrepareResumeGame has read the saved run.
	/// </summary>
	public static bool ResumeGameReady { get { return resumeGameReady; } }

	public StageState State { get { return state; } }
	public bool IsPaused { get { return state == StageState.Paused; } }
	public bool IsPlaying { get { return !disabled && state != StageState.Ended; } }
	public bool IsFighting { get { return currentWave != null && currentWave.IsPlaying; } }
	public int CurrentLevel { get { return currentLevel; } }
	public GameDifficulty Difficulty { get { return difficulty; } }
	public bool IsEndless { get { return difficulty == GameDifficulty.Endless || difficulty == GameDifficulty.DailyChallenge; } }
	public float DamageBoost { get { return damageBoost; } }
	public float HealthBoost { get { return healthBoost; } }
	public float SpeedBoost { get { return speedBoost; } }
	public float ChampionChanceBoost { get { return championChanceBoost; } }
	public bool WonGame { get { return wonGame; } }
	public bool Cheated { get { return false; } }
	public bool ShowHUD { get { return showHUD; } }
	public FastRandom Random { get { return random; } }

	/// <summary>
	/// Daily challenges ignore what the player has unlocked, so every player gets the same run.
	/// </summary>
	public bool IgnoreUnlockManager { get { return difficulty == GameDifficulty.DailyChallenge; } }

	public Dictionary<WeaponDefinition, int> SpawnedWeapons { get { return spawnedWeapons; } }
	public Dictionary<Amulet, int> SpawnedAmulets { get { return spawnedAmulets; } }
	public Dictionary<RoomModifier, int> SpawnedModifiers { get { return spawnedModifiers; } }

	public GameObject Player { get { return player; } }
	public PlayerLogicScript PlayerLogic { get { return playerLogic; } }
	public PlayerMoveScript PlayerMove { get { return playerMove; } }
	public RoomScript CurrentRoom { get { return currentRoom; } }
	public List<RoomScript> Rooms { get { return rooms; } }
	public FightScript CurrentWave { get { return currentWave; } }
	public List<GameObject> EnemiesAlive { get { return currentWave != null ? currentWave.EnemiesAlive : noEnemies; } }
	public GameObject UIRoot { get { return GameObject.Find("UI Root"); } }
	public StageLightingSettings LevelLightSettings { get { return levelLightSettings; } }

	private float LevelTime { get { return Time.time - levelStartTime; } }

	private void Awake()
	{
		if (instance != null && instance != this)
		{
			if (instance.loadingNextLevel)
			{
				// The kept stage goes on with the run; this copy from the reloaded scene goes away.
				gameObject.name = "Stage (unused)";
				Destroy(gameObject);
				instance.BuildLevel(null);
				return;
			}
			instance.DestroyRun();
		}

		instance = this;
		DontDestroyOnLoad(gameObject);
		StartRun();
	}

	private void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	/// <summary>
	/// A stage kept from an earlier run goes away with its player when a new run starts.
	/// </summary>
	private void DestroyRun()
	{
		if (player != null)
			Destroy(player);
		Destroy(gameObject);
		instance = null;
	}

	/// <summary>
	/// A new game from the arcade setup (class, difficulty, daily challenge date) or, when the setup
	/// asks for it, the saved game that PrepareResumeGame read.
	/// </summary>
	private void StartRun()
	{
		Logic.Mode.ArcadeGameSetup setup = GameManager.CurrentSetup as Logic.Mode.ArcadeGameSetup;
		XElement save = setup != null && setup.LoadGame ? pendingSave : null;
		pendingSave = null;
		resumeGameReady = false;

		if (save != null)
		{
			difficulty = (GameDifficulty)save.ParseIntAttribute("difficulty");
			currentLevel = save.ParseIntAttribute("level");
			characterClass = CharacterClassManager.GetClass(save.GetAttribute("class"));
			setup.Difficulty = difficulty;
			setup.CharacterClass = characterClass;
			DeleteSave();
		}
		else
		{
			difficulty = setup != null ? setup.Difficulty : GameDifficulty.Normal;
			characterClass = setup != null && setup.CharacterClass != null ? setup.CharacterClass : CharacterClassManager.GetClass(0);
			currentLevel = 0;
		}

		if (difficulty == GameDifficulty.DailyChallenge && setup.DailyChallengeDate.HasValue)
			random = GameGlobals.InitializeDailyChallenge(setup.DailyChallengeDate.Value);
		else
			random = new FastRandom(GameMath.Random.Next());

		CreatePlayer(save);

		Logic.Mode.ArcadeGameData game;
		if (GameManager.TryGetCurrentGame(out game))
		{
			game.Stage = this;
			game.Scoring = playerLogic.Scoring;
		}

		XElement level = null;
		if (save != null)
		{
			// The level is rebuilt from the seed it started with, so its rooms come out the same.
			random = new FastRandom(save.ParseIntAttribute("seed"));
			LoadRun(save);
			level = save.Element("Level");
		}

		BuildLevel(level);
	}

	/// <summary>
	/// The player is kept across levels with the stage. The class's own weapons, perks and pools
	/// come after the free wand, and the perk decks are dealt after the class's initial perks.
	/// </summary>
	private void CreatePlayer(XElement save)
	{
		player = Instantiate(Resources.Load<GameObject>(PlayerPrefab)) as GameObject;
		player.name = "Player";
		DontDestroyOnLoad(player);
		playerLogic = player.GetComponent<PlayerLogicScript>();
		playerMove = player.GetComponent<PlayerMoveScript>();

		playerLogic.Init(characterClass, difficulty);
		playerLogic.EquipWeapon(WeaponDefinitionManager.GetWeapon("Wand"), false);
		characterClass.ApplyClass(playerLogic);
		if (save == null)
			playerLogic.PlayerPerks.Init(difficulty);
		else
			playerLogic.PlayerPerks.Load(save.Element("Perks"), difficulty);

		playerLogic.OnDie += PlayerLogic_OnDie;
		playerLogic.OnHurt += PlayerLogic_OnHurt;
	}

	private void PlayerLogic_OnHurt(DamageStruct damage)
	{
		damageTaken += Mathf.RoundToInt(damage.Damage);
	}

	private void Enemy_OnHurt(DamageStruct damage, bool killed)
	{
		damageDealt += Mathf.RoundToInt(damage.Damage);
	}

	#region Level

	/// <summary>
	/// Builds the current level: a new dungeon, or the saved one with its rooms' states. Rooms,
	/// corridors, doors and the minimap are scene objects, gone with the next scene load.
	/// </summary>
	private void BuildLevel(XElement saved)
	{
		loadingNextLevel = false;
		disabled = false;
		state = StageState.Playing;
		Time.timeScale = 1f;
		player.SetActive(true);
		rooms.Clear();
		currentRoom = null;
		currentWave = null;

		int increments = IsEndless ? Mathf.Max(0, currentLevel - 3) : 0;
		damageBoost = IsEndless ? GameGlobals.Endless_DamageBoost(increments, difficulty) : 1f;
		healthBoost = IsEndless ? GameGlobals.Endless_HealthBoost(increments, difficulty) : 1f;
		speedBoost = IsEndless ? GameGlobals.Endless_SpeedBoost(increments, difficulty) : 1f;
		championChanceBoost = IsEndless ? GameGlobals.Endless_ChampionBoost(increments, difficulty) : 1f;

		RoomThemes theme = GameGlobals.GetLevelTheme(currentLevel, difficulty);
		levelLightSettings = Resources.Load<StageLightingSettings>(LightSettingsFolder + theme.ToString());

		levelSeed = random.CurrentSeed;
		FastRandom generatorRandom = new FastRandom(random.Next());
		if (saved != null)
		{
			dungeon = DungeonGenerator.Dungeon.ParseXml(saved.Element("Dungeon"));
		}
		else
		{
			DungeonGenerator generator = new DungeonGenerator(generatorRandom);
			generator.SetSpawnedBosses(spawnedBosses);
			generator.AlwaysSpawnTreasure = playerLogic.AlwaysSpawnTreasure;
			generator.HazardRoomChanceFactor = playerLogic.HazardRoomChanceFactor;
			dungeon = generator.GenerateDungeon(GameGlobals.GetLevelRoomCount(currentLevel, difficulty), currentLevel, theme, difficulty);
		}

		GameObject minimapRoot = new GameObject("Minimap");
		minimapRoot.transform.position = new Vector3(0f, MinimapHeight, 0f);

		List<XElement> savedRooms = saved != null ? new List<XElement>(saved.Element("Rooms").Elements()) : null;
		for (int i = 0; i < dungeon.Rooms.Count; i++)
			rooms.Add(CreateRoom(dungeon.Rooms[i], minimapRoot, savedRooms != null ? savedRooms[i] : null));

		GameObject corridorPrefab = GetCorridorPrefab(theme);
		foreach (DungeonGenerator.RoomConnection connection in dungeon.Connections)
			CreateCorridor(connection, corridorPrefab, minimapRoot);

		foreach (RoomScript room in rooms)
			CreateClosedDoors(room);

		RoomScript startRoom = rooms[0];
		player.transform.position = startRoom.RoomItemSpawn;
		player.transform.rotation = startRoom.transform.rotation;
		levelStartTime = Time.time;
		if (saved != null)
		{
			player.transform.position = new Vector3(saved.ParseFloatAttribute("x"), saved.ParseFloatAttribute("y"), saved.ParseFloatAttribute("z"));
			player.transform.rotation = Quaternion.Euler(0f, saved.ParseFloatAttribute("yaw"), 0f);
			levelStartTime -= saved.ParseFloatAttribute("time");
		}
		startRoom.SetVisible();

		if (OnStartLevel != null)
			OnStartLevel();
	}

	/// <summary>
	/// The room's prefab origin is its definition's cell (0, 0); the room turns around it by the
	/// rotation that puts its start door on the door it joins, as in DungeonGenerator.GetRoomBounds.
	/// </summary>
	private RoomScript CreateRoom(DungeonGenerator.PlacedRoom placedRoom, GameObject minimapRoot, XElement saved)
	{
		RoomDefinition definition = placedRoom.Definition;
		int rotation = (placedRoom.Rotation - (placedRoom.StartDoor.direction - 2) + 8) % 4;
		Int2 origin = placedRoom.StartDoorPosition - Int2.RotateCCW(placedRoom.StartDoor.CellPosition, rotation);
		Vector3 position = new Vector3(origin.x * TileSize, 0f, origin.y * TileSize);
		// Turning the grid counter-clockwise (x towards y) is a negative turn around the up axis.
		Quaternion orientation = Quaternion.Euler(0f, -90f * rotation, 0f);

		GameObject roomObject = Instantiate(Resources.Load<GameObject>(definition.ResourcePath), position, orientation) as GameObject;
		roomObject.name = "Room" + placedRoom.Index + " " + definition.Id;
		RoomScript room = roomObject.GetComponent<RoomScript>();

		Vector3 centre = roomObject.transform.TransformPoint(new Vector3((definition.Size.x - 1) * TileSize * 0.5f, 0f, (definition.Size.y - 1) * TileSize * 0.5f));
		MinimapScript tile = CreateMinimapTile(minimapRoot, roomObject.name, centre);
		tile.RoomType = definition.RoomType;

		RoomScript.RoomStates? savedState = null;
		bool savedItemUsed = false;
		ShrineActualTypes shrineType = ShrineActualTypes.Free;
		if (saved != null)
		{
			savedState = (RoomScript.RoomStates)saved.ParseIntAttribute("state");
			savedItemUsed = saved.ParseIntAttribute("used") != 0;
			shrineType = (ShrineActualTypes)saved.ParseIntAttribute("shrine", 0);
		}

		room.Init(placedRoom, new FastRandom(random.CurrentSeed), definition.RoomType == RoomTypes.Exit ? dungeon.Boss : null, tile, savedState, savedItemUsed, shrineType);
		random.Next();

		if (saved != null && saved.ParseIntAttribute("visible", 0) != 0)
		{
			room.SetVisible();
			tile.SetVisited();
		}
		return room;
	}

	private MinimapScript CreateMinimapTile(GameObject minimapRoot, string name, Vector3 position)
	{
		GameObject tile = new GameObject(name);
		tile.transform.parent = minimapRoot.transform;
		tile.transform.position = new Vector3(position.x, MinimapHeight, position.z);
		return tile.AddComponent<MinimapScript>();
	}

	/// <summary>
	/// Corridor prefabs carry a CorridorDefinitionScript naming their theme.
	/// </summary>
	private GameObject GetCorridorPrefab(RoomThemes theme)
	{
		GameObject[] corridors = Resources.LoadAll<GameObject>(CorridorFolder);
		foreach (GameObject corridor in corridors)
		{
			if (corridor.GetComponent<CorridorDefinitionScript>().RoomTheme == theme)
				return corridor;
		}
		return corridors[0];
	}

	/// <summary>
	/// A connection's position is Room1's cell and its direction points from Room2 into Room1, so
	/// the corridor lies half a cell back from that cell, with each room's door at its own end. The
	/// door into the secret room is a secret door on the side of the room it is found from.
	/// </summary>
	private void CreateCorridor(DungeonGenerator.RoomConnection connection, GameObject prefab, GameObject minimapRoot)
	{
		Int2 step = Int2.RotateCCW(Int2.UnitX, connection.Direction);
		Vector3 direction = new Vector3(step.x, 0f, step.y);
		Vector3 centre = new Vector3(connection.Position.x * TileSize, 0f, connection.Position.y * TileSize) - direction * (TileSize * 0.5f);

		GameObject corridor = Instantiate(prefab, centre, Quaternion.LookRotation(direction)) as GameObject;
		corridor.name = "Corridor " + connection.Room1.Index + "-" + connection.Room2.Index;
		corridor.AddComponent<CorridorScript>().Init(connection);
		MinimapScript tile = CreateMinimapTile(minimapRoot, corridor.name, centre);

		RoomScript room1 = rooms[connection.Room1.Index];
		RoomScript room2 = rooms[connection.Room2.Index];
		float doorOffset = TileSize * 0.5f - CellHalfSize;
		DoorScript door1 = CreateDoor(corridor, centre + direction * doorOffset, -direction, room1, connection.Door1, connection.Room2.Definition.RoomType == RoomTypes.Secret);
		DoorScript door2 = CreateDoor(corridor, centre - direction * doorOffset, direction, room2, connection.Door2, connection.Room1.Definition.RoomType == RoomTypes.Secret);

		door1.connectedRoom = room2;
		door1.connectedDoor = door2;
		door2.connectedRoom = room1;
		door2.connectedDoor = door1;
		door1.SetMinimap(tile);
		door2.SetMinimap(tile);
	}

	private DoorScript CreateDoor(GameObject corridor, Vector3 position, Vector3 facing, RoomScript room, DoorDefinition definition, bool secret)
	{
		string prefab = DoorPrefab;
		if (secret)
			prefab = random.PickOne(room.GetComponentInChildren<DoorDefinitionScript>().SecretDoorPrefabs);

		GameObject doorObject = Instantiate(Resources.Load<GameObject>(prefab), position, Quaternion.LookRotation(facing)) as GameObject;
		doorObject.transform.parent = corridor.transform;
		DoorScript door = doorObject.GetComponent<DoorScript>();
		door.room = room;
		door.door = definition;
		door.SetCorridor(corridor);
		room.AddDoor(door);
		return door;
	}

	/// <summary>
	/// Doors of the definition that no corridor uses are walled up with one of the room's closed
	/// door prefabs.
	/// </summary>
	private void CreateClosedDoors(RoomScript room)
	{
		DungeonGenerator.PlacedRoom placedRoom = room.room;
		DoorDefinitionScript doorDefinition = room.GetComponentInChildren<DoorDefinitionScript>();
		foreach (DoorDefinition door in placedRoom.Definition.Doors)
		{
			bool used = false;
			foreach (DungeonGenerator.RoomConnection connection in dungeon.Connections)
			{
				if ((connection.Room1 == placedRoom && connection.Door1 == door) || (connection.Room2 == placedRoom && connection.Door2 == door))
					used = true;
			}
			if (used)
				continue;

			Int2 step = Int2.RotateCCW(Int2.UnitX, door.direction);
			Vector3 local = new Vector3(door.CellPosition.x * TileSize + step.x * CellHalfSize, 0f, door.CellPosition.y * TileSize + step.y * CellHalfSize);
			GameObject wall = Instantiate(Resources.Load<GameObject>(random.PickOne(doorDefinition.ClosedDoorPrefabs)), room.transform.TransformPoint(local), room.transform.rotation * Quaternion.LookRotation(new Vector3(step.x, 0f, step.y))) as GameObject;
			wall.transform.parent = room.transform;
		}
	}

	internal void SetCurrentRoom(RoomScript room)
	{
		currentRoom = room;
	}

	internal void RoomExited(RoomScript room)
	{
		if (currentRoom == room)
			currentRoom = null;
	}

	internal void RoomFightStarted(RoomScript room, FightScript fight)
	{
		currentWave = fight;
		if (RoomScript.EnableCullingOnFight)
		{
			foreach (RoomScript other in rooms)
				other.SetCulled(other != room);
		}

		if (OnStartRoomFight != null)
			OnStartRoomFight(room, fight);
	}

	internal void RoomFightEnded(RoomScript room)
	{
		if (currentWave != null && currentWave.Room == room)
			currentWave = null;
		foreach (RoomScript other in rooms)
			other.SetCulled(false);
	}

	/// <summary>
	/// Called from the "LoadNextLevel" scene: the level after this one is built when the "Stage"
	/// scene loads again.
	/// </summary>
	public void LoadNextLevel()
	{
		currentLevel++;
		playerLogic.Scoring.ResetLevelScores();
		loadingNextLevel = true;
		Application.LoadLevel("Stage");
	}

	#endregion

	#region State

	public void Pause()
	{
		if (state == StageState.Paused)
			return;
		stateBeforePause = state;
		state = StageState.Paused;
		Time.timeScale = 0f;
	}

	public void Resume()
	{
		if (state != StageState.Paused)
			return;
		state = stateBeforePause;
		Time.timeScale = 1f;
	}

	/// <summary>
	/// While a menu scene shows, the kept stage and its player stay still.
	/// </summary>
	public void Disable()
	{
		disabled = true;
		Time.timeScale = 1f;
		if (player != null)
			player.SetActive(false);
	}

	public void EnemySpawned(EnemyBehaviour enemy)
	{
		enemy.OnHurt += Enemy_OnHurt;
		if (OnEnemySpawned != null)
			OnEnemySpawned(enemy);
	}

	public void AddExtraEnemyToWave(GameObject enemy)
	{
		if (currentWave != null && currentWave.IsPlaying)
			currentWave.AddExtraEnemy(enemy);
	}

	/// <summary>
	/// Called by anything breakable when it breaks.
	/// </summary>
	public void BrokeThing()
	{
		if (OnBrokeThing != null)
			OnBrokeThing();
	}

	#endregion

	#region Sequences

	public void StartOpenTreasureSequence(float duration)
	{
		if (OnStartOpenTreasureSequence != null)
			OnStartOpenTreasureSequence();
		StartCoroutine(Sequence(StageState.OpeningTreasure, duration, null, () =>
		{
			if (OnEndOpenTreasureSequence != null)
				OnEndOpenTreasureSequence();
		}));
	}

	/// <summary>
	/// The shrine takes its price, then gives an effect of the category it rolls (the Oracle's
	/// good effects leave out the bad ones), the least given one first. The camera looks at the
	/// shrine meanwhile.
	/// </summary>
	public void StartShrineSequence(Vector3 position, Quaternion rotation, ShrineActualTypes shrineType, FastRandom shrineRandom)
	{
		float sacrifice = GameGlobals.Shrine_SacrificeAmount(shrineType);
		if (shrineType == ShrineActualTypes.Health)
			playerLogic.Health.Value -= playerLogic.Health.MaxValue * sacrifice;
		else if (shrineType != ShrineActualTypes.Free)
		{
			LimitedFloat2 mana = playerLogic.GetMana((WeaponCategories)(shrineType - ShrineActualTypes.Mana1 + (int)WeaponCategories.Mana1));
			mana.Value -= mana.MaxValue * sacrifice;
		}

		ShrineEffectCategories category = GameGlobals.Shrine_GetShrineResults(shrineType, playerLogic.GoodShrineEffects, shrineRandom);
		ShrineEffect effect = ShrineManager.GetRandomEffect(category, spawnedShrines, shrineRandom);
		effect.ApplyEffect(false);
		playerLogic.PlayerPerks.AddShrineEffect(effect);

		if (OnStartShrineSequence != null)
			OnStartShrineSequence(effect);
		StartCoroutine(Sequence(StageState.ShowingShrine, GameGlobals.ShowShrineSequenceTime, CreateSequenceCamera<ShowShrineCameraScript>(position, rotation), () =>
		{
			if (OnEndShrineSequence != null)
				OnEndShrineSequence();
		}));
	}

	public void StartShowSecretSequence(string secretId, Vector3 position, Quaternion rotation)
	{
		if (OnStartSecretSequence != null)
			OnStartSecretSequence(secretId);
		StartCoroutine(Sequence(StageState.ShowingSecret, GameGlobals.ShowSecretSequenceTime, CreateSequenceCamera<ShowSecretCameraScript>(position, rotation), () =>
		{
			if (OnEndSecretSequence != null)
				OnEndSecretSequence();
		}));
	}

	/// <summary>
	/// Covers the key's flight into the portal and the boss fading in.
	/// </summary>
	public void StartBossFightSequence()
	{
		if (OnStartRoomBossFightSequence != null)
			OnStartRoomBossFightSequence();
		StartCoroutine(Sequence(StageState.BossAppearing, GameGlobals.KeyAnimationInSequenceTime + GameGlobals.BossFadeInSequenceTime, null, () =>
		{
			if (OnEndRoomBossFightSequence != null)
				OnEndRoomBossFightSequence();
		}));
	}

	public void ChallengeRewardOpen()
	{
		if (currentRoom != null)
			currentRoom.SetItemUsed();
	}

	private GameObject CreateSequenceCamera<T>(Vector3 position, Quaternion rotation) where T : MonoBehaviour
	{
		GameObject cameraObject = new GameObject("SequenceCamera");
		cameraObject.transform.position = position;
		cameraObject.transform.rotation = rotation;
		cameraObject.AddComponent<Camera>().depth = 10f;
		cameraObject.AddComponent<T>();
		return cameraObject;
	}

	/// <summary>
	/// Play goes on afterwards unless the run ended meanwhile.
	/// </summary>
	private IEnumerator Sequence(StageState sequenceState, float duration, GameObject sequenceCamera, Action onEnd)
	{
		state = sequenceState;
		yield return new WaitForSeconds(duration);
		if (sequenceCamera != null)
			Destroy(sequenceCamera);
		if (state == sequenceState)
			state = StageState.Playing;
		onEnd();
	}

	#endregion

	#region Drops

	private bool HasWeapon(WeaponCategories category)
	{
		return playerMove.HasWeapon(category);
	}

	/// <summary>
	/// Every DropChance-rolled share of the enemy's threat (ThreatPointsPerDrop each, scaled by the
	/// player's drop amount and a champion's boost) gives a drop; the kill also leaves its
	/// experience. Score drops come only from wave fights.
	/// </summary>
	public void SpawnEnemyDrops(Vector3 position, int threat, bool champion, bool dropScore)
	{
		float points = threat * playerLogic.EnemyDropAmountFactor;
		if (champion)
			points *= GameGlobals.Champion_DropBoost(playerLogic.ChampionDropRate);
		SpawnThreatDrops(position, points, GameGlobals.ThreatPointsPerDrop, dropScore);

		int experience = Mathf.RoundToInt(threat * playerLogic.ExperienceDropRate * (champion ? GameGlobals.Champion_ExpBoost : 1f));
		if (experience > 0)
			SpawnPickup(position, PickupTypes.Experience, experience);
	}

	public void SpawnExtraEnemyDrops(Vector3 position, int threat)
	{
		SpawnThreatDrops(position, threat * playerLogic.EnemyDropAmountFactor, GameGlobals.ThreatPointsPerExtraEnemyDrop, false);
	}

	private void SpawnThreatDrops(Vector3 position, float points, float pointsPerDrop, bool dropScore)
	{
		float chance = GameGlobals.DropChance(difficulty) * playerLogic.EnemyDropRateFactor;
		for (float p = points; p > 0f; p -= pointsPerDrop)
		{
			// A last, partial share drops with a chance in proportion.
			float share = Mathf.Min(1f, p / pointsPerDrop);
			if (GameMath.Random.RollDice(chance * share))
				SpawnDrop(position, GameGlobals.GetRandomDropType(HasWeapon(WeaponCategories.Mana1), HasWeapon(WeaponCategories.Mana2), HasWeapon(WeaponCategories.Mana3), playerLogic.HealthDropRate, dropScore));
		}
	}

	public void SpawnBossDrops(Vector3 position, int threat)
	{
		int healthDrops = GameGlobals.BossDropHealthCount(currentLevel);
		for (int i = 0; i < healthDrops; i++)
			SpawnDrop(position, PickupTypes.Health);

		int experience = Mathf.RoundToInt(threat * playerLogic.ExperienceDropRate);
		if (experience > 0)
			SpawnPickup(position, PickupTypes.Experience, experience);
	}

	public void SpawnBossAmmoDrops(Vector3 position, int count)
	{
		for (int i = 0; i < count; i++)
			SpawnDrop(position, GameGlobals.GetRandomAmmoDropType(HasWeapon(WeaponCategories.Mana1), HasWeapon(WeaponCategories.Mana2), HasWeapon(WeaponCategories.Mana3)));
	}

	public void SpawnObeliskDrops(Vector3 position, int experience)
	{
		SpawnPickup(position, PickupTypes.Experience, experience);
	}

	public GameObject SpawnScavengeItem(Vector3 position, int experience)
	{
		return SpawnPickup(position, PickupTypes.ScavengeItem, experience);
	}

	public void SpawnDrop(Vector3 position, PickupTypes type)
	{
		SpawnPickup(position, type, type == PickupTypes.Experience ? GameGlobals.TreasureDropExperience : GameGlobals.GetPickupAmount(type, difficulty));
	}

	/// <summary>
	/// Pickups come from "Pickups/" + the pickup's name and pop out in a random direction.
	/// </summary>
	private GameObject SpawnPickup(Vector3 position, PickupTypes type, int amount)
	{
		GameObject pickup = Instantiate(Resources.Load<GameObject>(PickupFolder + GameGlobals.GetPickupName(type)), position, Quaternion.identity) as GameObject;
		pickup.GetComponent<PickupScript>().Amount = amount;
		Launch(pickup);
		return pickup;
	}

	private void Launch(GameObject pickup)
	{
		if (pickup.rigidbody != null)
		{
			Vector2 direction = GameMath.RandomPointInCircle() * GameGlobals.PickupStartingSpeed;
			pickup.rigidbody.velocity = new Vector3(direction.x, GameGlobals.PickupStartingYSpeed, direction.y);
		}
	}

	/// <summary>
	/// A chest pays out its rolled kind in that many pickups; a trap chest (fight) gives fewer.
	/// </summary>
	public void SpawnTreasureDrops(Vector3 position, bool fight, FastRandom treasureRandom)
	{
		int amount;
		PickupTypes type = GameGlobals.GetRandomTreasureDropType(currentLevel, fight, HasWeapon(WeaponCategories.Mana1), HasWeapon(WeaponCategories.Mana2), HasWeapon(WeaponCategories.Mana3), treasureRandom, out amount);
		for (int i = 0; i < amount; i++)
			SpawnDrop(position, type);
	}

	/// <summary>
	/// A weapon of a category the player lacks is likelier; among the category's weapons the least
	/// given one is picked.
	/// </summary>
	public GameObject SpawnWeapon(Vector3 position, bool launch, FastRandom weaponRandom)
	{
		WeaponCategories category = GameGlobals.GetRandomWeaponCategory(HasWeapon(WeaponCategories.Mana1), HasWeapon(WeaponCategories.Mana2), HasWeapon(WeaponCategories.Mana3), weaponRandom);
		WeaponDefinition weapon = WeaponDefinitionManager.GetWeapon(category, UnlockManager.Instance, IgnoreUnlockManager, spawnedWeapons, weaponRandom);
		GameObject pickup = weapon.CreatePick(position, false);
		if (launch)
			Launch(pickup);
		return pickup;
	}

	public GameObject SpawnAmulet(Vector3 position, bool launch, FastRandom amuletRandom)
	{
		Amulet amulet = AmuletManager.GetRandomAmulet(UnlockManager.Instance, IgnoreUnlockManager, spawnedAmulets, amuletRandom);
		GameObject pickup = Instantiate(Resources.Load<GameObject>(AmuletPickupPrefab), position, Quaternion.identity) as GameObject;
		AmuletPickupScript amuletPickup = pickup.GetComponent<AmuletPickupScript>();
		amuletPickup.AmuletId = amulet.Id;
		amuletPickup.Init(false, 0);
		if (launch)
			Launch(pickup);
		return pickup;
	}

	public GameObject SpawnPerk(Vector3 position, bool launch)
	{
		GameObject pickup = Instantiate(Resources.Load<GameObject>(PerkPickupPrefab), position, Quaternion.identity) as GameObject;
		if (launch)
			Launch(pickup);
		return pickup;
	}

	/// <summary>
	/// The explosion's hurting parts take the attacker's team, source, damage and state effect.
	/// </summary>
	public void SpawnExplosion(GameObject prefab, Vector3 position, Teams team, IDamageSource source, float damageMultiplier, EnemyStateEffects stateEffect)
	{
		GameObject explosion = Instantiate(prefab, position, Quaternion.identity) as GameObject;
		foreach (HurtExplosionScript hurt in explosion.GetComponentsInChildren<HurtExplosionScript>())
			hurt.Init(team, source, damageMultiplier, stateEffect);
		foreach (ShockwaveScript shockwave in explosion.GetComponentsInChildren<ShockwaveScript>())
			shockwave.Init(team == Teams.Player ? player : null, team, source, damageMultiplier, stateEffect);
	}

	#endregion

	#region End of level and run

	/// <summary>
	/// The player went through the open portal: the level's score, then the level-complete screen
	/// in the menu scene, from which the next level loads.
	/// </summary>
	public void LevelCleared()
	{
		if (state == StageState.Ended)
			return;
		state = StageState.Ended;
		playerLogic.Scoring.LevelComplete(currentLevel, LevelTime);
		MenuScreenScript.StartPanel = MenuScreenScript.MainMenuStartPanels.LevelComplete;
		Application.LoadLevel("MainMenu");
	}

	/// <summary>
	/// The final boss is dead: the last level counts as complete, then the ending that fits the
	/// rooms cleared plays and loads the credits, which return to the winning score screen.
	/// </summary>
	public void GameWon()
	{
		if (state == StageState.Ended)
			return;
		state = StageState.Ended;
		wonGame = true;
		playerLogic.Scoring.LevelComplete(currentLevel, LevelTime);
		FinishRun(true);
		MenuScreenScript.StartPanel = MenuScreenScript.MainMenuStartPanels.GameWon;
		StartCoroutine(ShowEndingAfter(EndRunDelay));
	}

	private IEnumerator ShowEndingAfter(float delay)
	{
		yield return new WaitForSeconds(delay);
		Instantiate(Resources.Load<GameObject>("Stage/Ending"));
	}

	private void PlayerLogic_OnDie()
	{
		if (state == StageState.Ended)
			return;
		state = StageState.Ended;
		playerLogic.Scoring.GameOver(LevelTime);
		FinishRun(false);
		MenuScreenScript.StartPanel = MenuScreenScript.MainMenuStartPanels.GameOver;
		StartCoroutine(LoadSceneAfter("MainMenu", EndRunDelay));
	}

	/// <summary>
	/// The player gave up the run from the pause menu; it counts as lost.
	/// </summary>
	public void EndGame()
	{
		state = StageState.Ended;
		Time.timeScale = 1f;
		playerLogic.Scoring.GameOver(LevelTime);
		FinishRun(false);
		MenuScreenScript.StartPanel = MenuScreenScript.MainMenuStartPanels.MainMenu;
		Application.LoadLevel("MainMenu");
	}

	private IEnumerator LoadSceneAfter(string scene, float delay)
	{
		yield return new WaitForSeconds(delay);
		Application.LoadLevel(scene);
	}

	/// <summary>
	/// The run's stats, the classes it unlocked and its score on the board of its class and
	/// difficulty (or its day).
	/// </summary>
	private void FinishRun(bool won)
	{
		if (GameStats.Initialized)
		{
			GameStats.GameFinished(won, characterClass, difficulty);
			GameStats.Instance.Save();
		}

		if (UnlockManager.Initialized)
			UnlockManager.Instance.CheckClassUnlocks();

		Logic.Mode.ArcadeGameData game;
		if (GameManager.TryGetCurrentGame(out game))
			LeaderboardHelper.WriteScore(game, playerLogic.Level.Value + 1, won, damageDealt, damageTaken);
	}

	#endregion

	#region Save and resume

	/// <summary>
	/// Between levels (from the level-complete screen): the next level starts afresh on resume.
	/// </summary>
	public void SaveQuit()
	{
		currentLevel++;
		playerLogic.Scoring.ResetLevelScores();
		Save(null);
	}

	/// <summary>
	/// From the pause menu outside fights: the level is saved with its rooms and the player's place,
	/// then the game returns to the main menu.
	/// </summary>
	public void SaveQuitInsideLevel()
	{
		XElement level = new XElement("Level");
		XElement dungeonElement = new XElement("Dungeon");
		dungeon.WriteXml(dungeonElement);
		level.Add(dungeonElement);

		XElement roomsElement = new XElement("Rooms");
		foreach (RoomScript room in rooms)
		{
			XElement roomElement = new XElement("Room");
			roomElement.SetIntAttribute("state", (int)room.RoomState);
			roomElement.SetIntAttribute("used", room.ItemUsed ? 1 : 0);
			roomElement.SetIntAttribute("visible", room.IsVisible ? 1 : 0);
			ShrineScript shrine = room.GetComponentInChildren<ShrineScript>();
			if (shrine != null)
				roomElement.SetIntAttribute("shrine", (int)shrine.ShrineActualType);
			roomsElement.Add(roomElement);
		}
		level.Add(roomsElement);

		Vector3 position = player.transform.position;
		level.SetFloatAttribute("x", position.x);
		level.SetFloatAttribute("y", position.y);
		level.SetFloatAttribute("z", position.z);
		level.SetFloatAttribute("yaw", player.transform.eulerAngles.y);
		level.SetFloatAttribute("time", LevelTime);

		random = new FastRandom(levelSeed);
		Save(level);

		state = StageState.Ended;
		Time.timeScale = 1f;
		GameManager.Clear();
		MenuScreenScript.StartPanel = MenuScreenScript.MainMenuStartPanels.MainMenu;
		Application.LoadLevel("MainMenu");
	}

	private void Save(XElement level)
	{
		XElement save = new XElement("Save");
		save.SetIntAttribute("difficulty", (int)difficulty);
		save.SetIntAttribute("level", currentLevel);
		save.SetAttribute("class", characterClass.Id);
		save.SetIntAttribute("seed", random.CurrentSeed);

		XElement scoring = new XElement("Scoring");
		playerLogic.Scoring.Save(scoring, level != null);
		save.Add(scoring);

		XElement perks = new XElement("Perks");
		playerLogic.PlayerPerks.Save(perks);
		save.Add(perks);

		save.Add(SavePlayer());
		save.Add(SaveSpawned("Weapons", spawnedWeapons, w => w.Id));
		save.Add(SaveSpawned("Amulets", spawnedAmulets, a => a.Id));
		save.Add(SaveSpawned("Modifiers", spawnedModifiers, m => m.Id));
		save.Add(SaveSpawned("Shrines", spawnedShrines, s => s.Id));
		save.Add(SaveSpawned("Bosses", spawnedBosses, b => b.Id));
		if (level != null)
			save.Add(level);

		if (GameManager.MainPlayerIndex.HasValue)
			StorageManager.Instance.Post(GameManager.MainPlayerIndex.Value, WriteSave, new XDocument(save));
	}

	private static void WriteSave(IStorageFile container, object document)
	{
		if (container == null)
			return;
		using (Stream stream = container.OpenFile(SaveFile, FileMode.Create))
		{
			((XDocument)document).Save(stream);
		}
	}

	private XElement SavePlayer()
	{
		XElement element = new XElement("Player");
		SavePool(element, "health", playerLogic.Health);
		SavePool(element, "manaFree", playerLogic.ManaFree);
		SavePool(element, "mana1", playerLogic.Mana1);
		SavePool(element, "mana2", playerLogic.Mana2);
		SavePool(element, "mana3", playerLogic.Mana3);
		element.SetIntAttribute("level", playerLogic.Level.Value);
		element.SetIntAttribute("experience", playerLogic.Experience.Value);
		element.SetIntAttribute("key", playerLogic.HasKey ? 1 : 0);
		if (playerLogic.CurrentAmulet != null)
		{
			element.SetAttribute("amulet", playerLogic.CurrentAmulet.Amulet.Id);
			element.SetIntAttribute("amuletCharge", playerLogic.CurrentAmulet.CurrentCharge);
		}
		for (WeaponCategories category = WeaponCategories.Free; category <= WeaponCategories.Mana3; category++)
		{
			if (playerMove.HasWeapon(category))
			{
				XElement weapon = new XElement("Weapon");
				weapon.SetAttribute("id", playerMove.GetWeapon(category).Id);
				element.Add(weapon);
			}
		}
		return element;
	}

	private static void SavePool(XElement element, string name, LimitedFloat2 pool)
	{
		element.SetIntAttribute(name + "Max", pool.MaxValue);
		element.SetFloatAttribute(name, pool.Value);
	}

	private static XElement SaveSpawned<T>(string name, Dictionary<T, int> spawned, Func<T, string> id)
	{
		XElement element = new XElement(name);
		foreach (KeyValuePair<T, int> pair in spawned)
		{
			XElement item = new XElement("Item");
			item.SetAttribute("id", id(pair.Key));
			item.SetIntAttribute("count", pair.Value);
			element.Add(item);
		}
		return element;
	}

	private static void LoadSpawned<T>(XElement element, Dictionary<T, int> spawned, Func<string, T> find) where T : class
	{
		spawned.Clear();
		foreach (XElement item in element.Elements())
		{
			T key = find(item.GetAttribute("id"));
			if (key != null)
				spawned[key] = item.ParseIntAttribute("count");
		}
	}

	/// <summary>
	/// After the class and the perks are replayed, the saved pools, level, weapons, amulet, key,
	/// score and spawn counts replace what they set.
	/// </summary>
	private void LoadRun(XElement save)
	{
		playerLogic.Scoring.Load(save.Element("Scoring"));

		XElement element = save.Element("Player");
		LoadPool(element, "health", playerLogic.Health);
		LoadPool(element, "manaFree", playerLogic.ManaFree);
		LoadPool(element, "mana1", playerLogic.Mana1);
		LoadPool(element, "mana2", playerLogic.Mana2);
		LoadPool(element, "mana3", playerLogic.Mana3);
		playerLogic.SetLevel(element.ParseIntAttribute("level"), element.ParseIntAttribute("experience"));

		for (WeaponCategories category = WeaponCategories.Mana1; category <= WeaponCategories.Mana3; category++)
		{
			if (playerMove.HasWeapon(category))
				playerMove.RemoveWeapon(category);
		}
		foreach (XElement weapon in element.Elements("Weapon"))
			playerLogic.EquipWeapon(WeaponDefinitionManager.GetWeapon(weapon.GetAttribute("id")), false);

		string amuletId = element.GetAttribute("amulet");
		if (!string.IsNullOrEmpty(amuletId))
			playerLogic.EquipAmulet(AmuletManager.GetAmulet(amuletId), element.ParseIntAttribute("amuletCharge"), false);
		else if (playerLogic.CurrentAmulet != null)
			playerLogic.RemoveAmulet();
		playerLogic.HasKey = element.ParseIntAttribute("key") != 0;

		LoadSpawned(save.Element("Weapons"), spawnedWeapons, WeaponDefinitionManager.GetWeapon);
		LoadSpawned(save.Element("Amulets"), spawnedAmulets, AmuletManager.GetAmulet);
		LoadSpawned(save.Element("Modifiers"), spawnedModifiers, RoomModifierManager.GetModifier);
		LoadSpawned(save.Element("Shrines"), spawnedShrines, ShrineManager.GetEffect);
		LoadSpawned(save.Element("Bosses"), spawnedBosses, EnemyDefinitionManager.GetEnemy);
	}

	private static void LoadPool(XElement element, string name, LimitedFloat2 pool)
	{
		pool.MaxValue = element.ParseIntAttribute(name + "Max");
		pool.Value = element.ParseFloatAttribute(name);
	}

	private static void DeleteSave()
	{
		if (GameManager.MainPlayerIndex.HasValue)
		{
			StorageManager.Instance.Post(GameManager.MainPlayerIndex.Value, (container, parameters) =>
			{
				if (container != null && container.FileExists(SaveFile))
					container.DeleteFile(SaveFile);
			}, null);
		}
	}

	public static void IsSaveAvailable(Action<bool> callback)
	{
		if (!GameManager.MainPlayerIndex.HasValue)
		{
			callback(false);
			return;
		}
		StorageManager.Instance.Post(GameManager.MainPlayerIndex.Value, (container, parameters) =>
		{
			callback(container != null && container.FileExists(SaveFile));
		}, null);
	}

	/// <summary>
	/// Reads the saved run for the stage that the loader brings up; ResumeGameReady tells when.
	/// </summary>
	public static void PrepareResumeGame()
	{
		resumeGameReady = false;
		pendingSave = null;
		StorageManager.Instance.Post(GameManager.MainPlayerIndex.Value, (container, parameters) =>
		{
			if (container != null && container.FileExists(SaveFile))
			{
				using (Stream stream = container.OpenFile(SaveFile, FileMode.Open))
				{
					pendingSave = XDocument.Load(stream).Root;
				}
			}
			resumeGameReady = true;
		}, null);
	}

	#endregion
}
