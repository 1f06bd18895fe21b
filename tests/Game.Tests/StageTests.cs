using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Logic.Amulets;
using Logic.CharacterClasses;
using Logic.Mode;
using Logic.RoomModifier;
using Logic.Shrine;
using Lorrevia.Game;
using Lorrevia.Game.Scores;
using Lorrevia.GameUtils.Mode;
using Lorrevia.Input;
using Lorrevia.Utils;
using UnityEngine;
using Xunit;

// The stage's jobs: the level built from the dungeon, its rooms' fights, shrines, chests, the key,
// the portal and the boss, the end of the run, and save & quit with resume. A run starts as the
// menus start it: the arcade setup, then the "Stage" scene.
public class StageTests : IDisposable
{
	private readonly string saveFolder = Path.Combine(Path.GetTempPath(), "stage-tests-" + Guid.NewGuid().ToString("N"));
	private readonly CharacterClass apprentice = CharacterClassManager.GetClass(0);
	private readonly FastRandom sharedRandom = GameMath.Random;
	private StageScript stage;

	public StageTests()
	{
		EngineLoop.Reset();
		EngineLoop.PersistentDataPath = saveFolder;
		// The first scene's GameInit sets up the platform and the pad; it does that once a process, so again here.
		typeof(GameInit).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		new GameObject("GameInit").AddComponent<GameInit>();
		GameManager.SetMainPlayer(PlayerIndex.One);
		Config.GameConfig.InitInstance(PlayerIndex.One);
		GameStats.InitInstance(PlayerIndex.One);
		UnlockManager.InitInstance(PlayerIndex.One);
		// This seed's first level has a treasure room and a shrine room.
		GameMath.Random = new FastRandom(25);

		Scenes.Register();

		GameManager.SetSetup(new ArcadeGameSetup(PlayerIndex.One) { CharacterClass = apprentice, Difficulty = GameDifficulty.Hard });
		GameManager.StartGame();
		GameManager.PrepareNextRound();
		EngineLoop.LoadScene("Stage");
		stage = StageScript.Instance;
		EngineLoop.Frames(2);
	}

	public void Dispose()
	{
		UnlockManager.ClearInstance();
		GameStats.ClearInstance();
		Config.GameConfig.ClearInstance();
		GameManager.Clear();
		// A won or lost run sends the menu to the score screen next time.
		MenuScreenScript.StartPanel = MenuScreenScript.MainMenuStartPanels.Default;
		EngineLoop.Reset();
		GameMath.Random = sharedRandom;
		if (Directory.Exists(saveFolder))
			Directory.Delete(saveFolder, true);
	}

	private RoomScript Room(RoomTypes type)
	{
		return stage.Rooms.First(r => r.room.Definition.RoomType == type);
	}

	private RoomScript StandardRoom()
	{
		return stage.Rooms.First(r => r.room.Definition.IsStandard);
	}

	private static void RunUntil(Func<bool> done, int frames = 1200)
	{
		for (int i = 0; i < frames && !done(); i++)
			EngineLoop.Frame();
		Assert.True(done());
	}

	// The player walks into the room's middle; its inner bounds see him come in.
	private void Enter(RoomScript room)
	{
		stage.Player.transform.position = room.RoomItemSpawn + new Vector3(0f, 0.1f, 0f);
		EngineLoop.Frames(2);
		Assert.Same(room, stage.CurrentRoom);
	}

	private void MovePlayer(Vector3 position)
	{
		stage.Player.transform.position = position;
		EngineLoop.Frames(2);
	}

	// Kills what the fight spawns until it clears.
	private static void Clear(FightScript fight, Func<bool> cleared)
	{
		RunUntil(() =>
		{
			foreach (GameObject enemy in fight.EnemiesAlive.ToArray())
				enemy.GetComponent<EnemyBehaviour>().Kill(false);
			return cleared();
		}, 6000);
	}

	private static IEnumerable<DoorScript> Doors(RoomScript room)
	{
		return UnityEngine.Object.FindObjectsOfType<DoorScript>().Where(d => d.room == room);
	}

	// The player's wand bolts, fired one after another from one point at another.
	private void Shoot(Vector3 from, Vector3 at, int count)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject bolt = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Projectiles/WandBolt"), from, Quaternion.LookRotation(at - from)) as GameObject;
			bolt.GetComponent<ProjectileScript>().Init(stage.Player, Teams.Player, from, null, 1f, EnemyStateEffects.None);
			EngineLoop.Frames(20);
		}
	}

	[Fact]
	public void DungeonFromASeedHasTheRoomsAndLinksTheRulesAsk()
	{
		DungeonGenerator.Dungeon dungeon = new DungeonGenerator(new FastRandom(7)).GenerateDungeon(GameGlobals.GetLevelRoomCount(2, GameDifficulty.Normal), 2, RoomThemes.Church, GameDifficulty.Normal);
		List<RoomTypes> types = dungeon.Rooms.Select(r => r.Definition.RoomType).ToList();

		Assert.Equal(RoomTypes.Start, types[0]);
		Assert.Equal(7, types.Count(GameGlobals.IsStandardRoom));
		Assert.Single(types, RoomTypes.Key);
		Assert.Single(types, RoomTypes.Exit);
		Assert.Single(types, RoomTypes.Secret);
		Assert.Equal(GameGlobals.SpecialRoomCount(2, GameDifficulty.Normal), types.Count(t => t == RoomTypes.Treasure || t == RoomTypes.Lore || t == RoomTypes.Shrine || t == RoomTypes.Hazard || t == RoomTypes.Challenge));
		Assert.InRange(types.Count(t => t == RoomTypes.Obelisk), 0, 2);
		Assert.All(dungeon.Rooms, r => Assert.Equal(RoomThemes.Church, r.Definition.RoomTheme));
		Assert.Contains(dungeon.Boss.Id, dungeon.Rooms[types.IndexOf(RoomTypes.Exit)].Definition.Bosses);

		// Every room is reached from the start; the secret room has its one way in.
		HashSet<DungeonGenerator.PlacedRoom> reached = new HashSet<DungeonGenerator.PlacedRoom> { dungeon.Rooms[0] };
		for (int pass = 0; pass < dungeon.Rooms.Count; pass++)
		{
			foreach (DungeonGenerator.RoomConnection c in dungeon.Connections)
			{
				if (reached.Contains(c.Room1) || reached.Contains(c.Room2))
				{
					reached.Add(c.Room1);
					reached.Add(c.Room2);
				}
			}
		}
		Assert.Equal(dungeon.Rooms.Count, reached.Count);
		Assert.Single(dungeon.Connections, c => c.Room1.Definition.RoomType == RoomTypes.Secret || c.Room2.Definition.RoomType == RoomTypes.Secret);

		XElement written = new XElement("Dungeon");
		dungeon.WriteXml(written);
		XElement rewritten = new XElement("Dungeon");
		DungeonGenerator.Dungeon.ParseXml(written).WriteXml(rewritten);
		Assert.Equal(written.ToString(), rewritten.ToString());

		// The stage's level: each corridor's two doors sit on the edges of the rooms they join.
		List<DoorScript> doors = UnityEngine.Object.FindObjectsOfType<DoorScript>().ToList();
		Assert.Single(doors, d => d.isSecret);
		foreach (DoorScript door in doors)
		{
			Vector3 p = door.transform.position;
			Assert.Same(door, door.connectedDoor.connectedDoor);
			Assert.InRange(p.x, door.room.MinPosition.x - 0.01f, door.room.MaxPosition.x + 0.01f);
			Assert.InRange(p.z, door.room.MinPosition.z - 0.01f, door.room.MaxPosition.z + 0.01f);
		}
	}

	// Walking out of the start room towards a door no corridor uses stops at the closed door, and
	// beside it at the wall.
	[Fact]
	public void RoomWallsAndClosedDoorsKeepThePlayerOnTheFloor()
	{
		RoomScript start = stage.Rooms[0];
		Transform player = stage.Player.transform;
		DoorDefinition closed = start.room.Definition.Doors.First(d => !start.room.IsDoorUsed(d));
		Int2 step = Int2.RotateCCW(Int2.UnitX, closed.direction);
		Vector3 outwards = new Vector3(step.x, 0f, step.y);
		Vector3 side = new Vector3(-step.y, 0f, step.x);
		foreach (float offset in new[] { 0f, 10f })
		{
			MovePlayer(start.transform.TransformPoint(side * offset + new Vector3(0f, 0.1f, 0f)));
			Vector3 direction = start.transform.TransformDirection(outwards);
			WiiUGamePad.SetLeftStick(new Vector2(Vector3.Dot(direction, player.right), Vector3.Dot(direction, player.forward)));
			// The pads are read each frame as GameInit reads them in the game.
			for (int i = 0; i < 240; i++)
			{
				EngineLoop.Frame();
				Gamepad.UpdateStatus();
				InputManager.Instance.Update();
			}
			WiiUGamePad.SetLeftStick(Vector2.zero);

			Assert.InRange(player.position.y, -0.1f, 0.1f);
			Assert.InRange(Vector3.Dot(start.transform.InverseTransformPoint(player.position), outwards), 18f, StageScript.CellHalfSize - 0.4f);
		}
	}

	// Bolts from the room break its secret door, and the player walks through into the secret room.
	[Fact]
	public void SecretDoorBrokenByBoltsLetsThePlayerIntoTheSecretRoom()
	{
		DoorScript door = UnityEngine.Object.FindObjectsOfType<DoorScript>().Single(d => d.isSecret);
		Transform player = stage.Player.transform;
		Vector3 outwards = door.transform.forward;
		MovePlayer(door.transform.position - outwards * 8f + new Vector3(0f, 0.1f, 0f));
		Clear(door.room.Fight, () => door.room.RoomState == RoomScript.RoomStates.Clear);
		Shoot(player.position + new Vector3(0f, 1.5f, 0f), door.transform.position + new Vector3(0f, 1.5f, 0f), 2);

		WiiUGamePad.SetLeftStick(new Vector2(Vector3.Dot(outwards, player.right), Vector3.Dot(outwards, player.forward)));
		for (int i = 0; i < 600 && stage.CurrentRoom != door.connectedRoom; i++)
		{
			EngineLoop.Frame();
			Gamepad.UpdateStatus();
			InputManager.Instance.Update();
		}
		WiiUGamePad.SetLeftStick(Vector2.zero);

		Assert.Same(door.connectedRoom, stage.CurrentRoom);
		Assert.Equal(RoomTypes.Secret, door.connectedRoom.room.Definition.RoomType);
	}

	[Fact]
	public void EnteringARoomStartsItsWaveAndKillingItsEnemiesClearsIt()
	{
		RoomScript room = StandardRoom();
		List<FightScript> started = new List<FightScript>();
		stage.OnStartRoomFight += (r, f) => started.Add(f);

		Enter(room);

		Assert.Equal(RoomScript.RoomStates.Fighting, room.RoomState);
		Assert.IsType<WaveScript>(Assert.Single(started));
		Assert.True(stage.IsFighting);
		Assert.All(Doors(room), d => Assert.Equal(DoorScript.DoorState.Closed, d.State));

		// An enemy against the wall is still in the room; one past the wall has left it.
		RunUntil(() => room.Fight.EnemiesAlive.Count >= 2);
		EngineLoop.Frames(2);
		EnemyBehaviour[] enemies = room.Fight.EnemiesAlive.Take(2).Select(e => e.GetComponent<EnemyBehaviour>()).ToArray();
		for (int i = 0; i < 2; i++)
		{
			Transform enemy = enemies[i].transform;
			float halfWidth = enemy.GetComponent<Collider>().bounds.extents.x;
			Vector3 local = room.transform.InverseTransformPoint(enemy.position);
			// The wall's faces stand at -19.5 and -20.5.
			float x = i == 0 ? -19.5f + halfWidth : -20.5f - halfWidth;
			enemy.position = room.transform.TransformPoint(new Vector3(x, local.y, 10f));
		}
		EngineLoop.Frames(2);
		Assert.Equal(EnemyBehaviour.EnemyState.Alive, enemies[0].State);
		Assert.Equal(EnemyBehaviour.EnemyState.Dead, enemies[1].State);

		Clear(room.Fight, () => room.RoomState == RoomScript.RoomStates.Clear);

		Assert.False(stage.IsFighting);
		Assert.All(Doors(room), d => Assert.Equal(DoorScript.DoorState.ReadyToOpen, d.State));
		Assert.Equal(1, stage.PlayerLogic.Scoring.CurrentRoomsCleared);
		Assert.Equal(GameGlobals.Score_RoomScore(room.room.Definition.RoomType), stage.PlayerLogic.Scoring.CurrentRoomScore);
	}

	// A squat enemy (a slime, as tall as it is wide) finds a spawn point as the others do.
	[Fact]
	public void SquatEnemyFindsASpawnPoint()
	{
		Assert.NotNull(StandardRoom().GetValidSpawnPoint(Resources.Load<EnemyDefinition>("EnemyDefinitions/Slime")));
	}

	[Fact]
	public void ScavengeAndObeliskFightsEndAsTheirRulesSay()
	{
		// Scavenging ends once its items are picked up and its enemies are dead.
		RoomScript room = StandardRoom();
		Enter(room);
		Clear(room.Fight, () => room.RoomState == RoomScript.RoomStates.Clear);
		ScavengeItemsScript scavenge = room.gameObject.AddComponent<ScavengeItemsScript>();
		scavenge.Init(room);
		bool scavenged = false;
		scavenge.OnClear += f => scavenged = true;
		scavenge.StartFight();
		int picked = 0;
		Clear(scavenge, () =>
		{
			foreach (GameObject item in scavenge.PickUps.Where(i => i != null))
			{
				UnityEngine.Object.Destroy(item);
				picked++;
			}
			return scavenged;
		});
		Assert.True(picked >= scavenge.targetItemCount);
		Assert.Equal(1f, scavenge.ItemProgress);

		// The last two items picked up in one frame, with no enemy left, clear the fight once.
		ScavengeItemsScript again = room.gameObject.AddComponent<ScavengeItemsScript>();
		again.Init(room);
		int clears = 0;
		again.OnClear += f => clears++;
		again.StartFight();
		picked = 0;
		Clear(again, () =>
		{
			GameObject[] items = again.PickUps.Where(i => i != null).ToArray();
			if (picked < again.targetItemCount - 1 && items.Length > 0)
			{
				UnityEngine.Object.Destroy(items[0]);
				picked++;
				return false;
			}
			return picked == again.targetItemCount - 1 && items.Length >= 2;
		});
		foreach (GameObject enemy in again.EnemiesAlive.ToArray())
			enemy.GetComponent<EnemyBehaviour>().Kill(false);
		foreach (GameObject item in again.PickUps)
			UnityEngine.Object.Destroy(item);
		EngineLoop.Frames(2);
		Assert.Equal(1, clears);

		// A big room asks for more items than a small one.
		GameGlobals.GetScavengeFightDetails(0, GameDifficulty.Normal, 3, RoomTypes.Small, out _, out int small, out _, out _);
		GameGlobals.GetScavengeFightDetails(0, GameDifficulty.Normal, 3, RoomTypes.Big, out _, out int big, out _, out _);
		Assert.True(big > small);

		// Level 3 always has an obelisk room: its fight ends when bolts have broken the obelisks and
		// the enemies are dead, and each broken obelisk leaves its experience.
		for (int level = 1; level <= 3; level++)
		{
			stage.LoadNextLevel();
			EngineLoop.Frames(2);
		}
		Assert.Same(stage, StageScript.Instance);
		Assert.Equal(3, stage.CurrentLevel);
		RoomScript obeliskRoom = Room(RoomTypes.Obelisk);
		Enter(obeliskRoom);
		ObeliskFightScript fight = Assert.IsType<ObeliskFightScript>(obeliskRoom.Fight);
		Assert.InRange(fight.Obelisks.Count, 2, 4);
		int experienceDrops = UnityEngine.Object.FindObjectsOfType<PickupScript>().Count(p => p.PickupType == PickupTypes.Experience);
		foreach (GameObject obelisk in fight.Obelisks)
		{
			obelisk.GetComponent<BreakableScript>().MaxHealth = 20;
			Shoot(obelisk.transform.position + new Vector3(4f, 1.5f, 0f), obelisk.transform.position + new Vector3(0f, 1.5f, 0f), 2);
		}
		Assert.Equal(experienceDrops + fight.Obelisks.Count, UnityEngine.Object.FindObjectsOfType<PickupScript>().Count(p => p.PickupType == PickupTypes.Experience));
		Clear(fight, () => obeliskRoom.RoomState == RoomScript.RoomStates.Clear);
	}

	[Fact]
	public void EachLevelStartsFacingItsStartRoomsWay()
	{
		for (int level = 0; level < 2; level++)
		{
			Assert.Equal(stage.Rooms[0].transform.eulerAngles.y, stage.Player.transform.eulerAngles.y, 1);
			stage.LoadNextLevel();
			EngineLoop.Frames(2);
		}
	}

	[Fact]
	public void ShrineTakesItsPriceAndAppliesItsEffect()
	{
		RoomScript room = Room(RoomTypes.Shrine);
		Enter(room);
		ShrineEffect given = null;
		bool ended = false;
		stage.OnStartShrineSequence += e => given = e;
		stage.OnEndShrineSequence += () => ended = true;
		float maxHealth = stage.PlayerLogic.Health.MaxValue;
		float health = stage.PlayerLogic.Health.Value;

		// A loose body that is not the player, such as a bolt, uses nothing.
		GameObject stray = new GameObject("Stray");
		stray.AddComponent<BoxCollider>();
		stray.AddComponent<Rigidbody>().isKinematic = true;
		stray.transform.position = room.transform.Find("Shrine").position;
		EngineLoop.Frames(2);
		Assert.Null(given);
		UnityEngine.Object.Destroy(stray);

		MovePlayer(room.transform.Find("Shrine").position);

		Assert.NotNull(given);
		Assert.Equal(StageScript.StageState.ShowingShrine, stage.State);
		Assert.True(stage.PlayerLogic.Health.Value <= health - maxHealth * GameGlobals.Shrine_SacrificeAmount(ShrineActualTypes.Health) + 0.01f);
		XElement perks = new XElement("Perks");
		stage.PlayerLogic.PlayerPerks.Save(perks);
		Assert.Contains(perks.Element("Ordered").Elements(), e => e.Name.LocalName == given.Id && e.Attribute("type").Value == "1");

		RunUntil(() => ended, (int)(GameGlobals.ShowShrineSequenceTime * 60) + 10);
		Assert.Equal(StageScript.StageState.Playing, stage.State);
	}

	[Fact]
	public void RoomModifierAppliesDuringTheFightAndIsRemovedOnClear()
	{
		// Every other modifier has been given already, so the room rolls the spell damage one.
		RoomModifier spellDamage = RoomModifierManager.GetModifier("ModifierDamageSpell");
		foreach (RoomModifier modifier in RoomModifierManager.RoomModifier.Where(m => m != spellDamage))
			stage.SpawnedModifiers[modifier] = 1;
		stage.PlayerLogic.RoomModifierChanceFactor = 5f;
		RoomScript room = StandardRoom();

		Enter(room);

		Assert.Same(spellDamage, ((WaveScript)room.Fight).RoomModifier);
		Assert.Equal(1.5f, stage.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana1).Value, 3);
		Assert.Equal(0.5f, stage.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana2).Value, 3);

		Clear(room.Fight, () => room.RoomState == RoomScript.RoomStates.Clear);

		Assert.Equal(1f, stage.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana1).Value, 3);
		Assert.Equal(1f, stage.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana2).Value, 3);
	}

	[Fact]
	public void EveryRoomModifierStartsOnAFightInTheStage()
	{
		// Each modifier finds what it needs in the stage (the player's postprocess effects among them).
		RoomScript room = StandardRoom();
		Enter(room);

		foreach (RoomModifier modifier in RoomModifierManager.RoomModifier)
			modifier.Start(room.Fight);

		Assert.Equal(2, stage.Player.GetComponentsInChildren<Postprocess>().Count(p => p.enabled));
	}

	[Fact]
	public void TreasureChestOpensToItsRoll()
	{
		// A chest like the treasure room's, in the start room; its roll comes from the stage's seed.
		RoomScript start = stage.Rooms[0];
		Vector3 spot = start.RoomItemSpawn + new Vector3(0f, 0f, 6f);
		int roll = new FastRandom(stage.Random.CurrentSeed).Next(100);
		GameObject chestPrefab = Resources.Load<GameObject>("Rooms/Treasure").transform.Find("Treasure").gameObject;
		UnityEngine.Object.Instantiate(chestPrefab, spot, Quaternion.identity);
		bool ended = false;
		stage.OnEndOpenTreasureSequence += () => ended = true;
		int weapons = UnityEngine.Object.FindObjectsOfType<WeaponPickupScript>().Length;
		int drops = UnityEngine.Object.FindObjectsOfType<PickupScript>().Length;

		MovePlayer(spot);
		Assert.Equal(StageScript.StageState.OpeningTreasure, stage.State);
		MovePlayer(start.RoomItemSpawn - new Vector3(0f, 0f, 8f));
		RunUntil(() => ended);

		Assert.Equal(1, GameStats.GetTreasuresOpened());
		if (roll < 40)
		{
			EngineLoop.Frames(100);
			Assert.True(stage.IsFighting);
		}
		else if (roll < 55)
			Assert.Equal(weapons + 1, UnityEngine.Object.FindObjectsOfType<WeaponPickupScript>().Length);
		else if (roll < 70)
			Assert.Single(UnityEngine.Object.FindObjectsOfType<AmuletPickupScript>());
		else if (roll < 85)
			Assert.Single(UnityEngine.Object.FindObjectsOfType<PerkPickupScript>());
		else
			Assert.True(UnityEngine.Object.FindObjectsOfType<PickupScript>().Length > drops);
	}

	// An amulet, a perk and a weapon left in the air, as a chest leaves them, fall and are taken
	// by the player standing under them.
	[Fact]
	public void AmuletPerkAndWeaponPickupsFallWithinReach()
	{
		Vector3 spot = stage.Rooms[0].RoomItemSpawn + new Vector3(0f, 3f, 6f);
		List<IPickupScript> picked = new List<IPickupScript>();
		stage.PlayerLogic.OnPickup += p => picked.Add(p);
		GameObject[] pickups = { stage.SpawnAmulet(spot - Vector3.right, false, new FastRandom(1)), stage.SpawnPerk(spot, false), stage.SpawnWeapon(spot + Vector3.right, false, new FastRandom(1)) };
		EngineLoop.Frames(120);

		MovePlayer(new Vector3(spot.x, 0.1f, spot.z));
		// Each shows its panel, which pauses the stage until it is closed.
		foreach (GameObject pickup in pickups)
		{
			stage.Resume();
			EngineLoop.Frames(2);
		}

		Assert.All(pickups, p => Assert.Contains(p.GetComponent<IPickupScript>(), picked));
	}

	[Fact]
	public void KeyReadiesThePortalAndTheBossDeathEndsTheLevelWithItsScore()
	{
		RoomScript keyRoom = Room(RoomTypes.Key);
		Enter(keyRoom);
		Clear(keyRoom.Fight, () => keyRoom.RoomState == RoomScript.RoomStates.Clear);
		MovePlayer(keyRoom.RoomItemSpawn + new Vector3(6f, 0f, 0f));
		MovePlayer(UnityEngine.Object.FindObjectOfType<KeyPickupScript>().transform.position);
		Assert.True(stage.PlayerLogic.HasKey);

		RoomScript exitRoom = Room(RoomTypes.Exit);
		Transform portal = exitRoom.transform.Find("Portal");
		Assert.True(portal.Find("ReadyFX").gameObject.activeSelf);
		Enter(exitRoom);
		MovePlayer(portal.position);
		Assert.False(stage.PlayerLogic.HasKey);
		Assert.Equal(StageScript.StageState.BossAppearing, stage.State);

		RunUntil(() => exitRoom.Fight is BossFightScript);
		BossFightScript bossFight = (BossFightScript)exitRoom.Fight;
		Assert.Equal(exitRoom.Boss.Id, bossFight.Boss.Id);
		bossFight.Boss.Kill(false);
		Assert.Equal(RoomScript.RoomStates.Clear, exitRoom.RoomState);

		Transform exit = portal.Find("Exit");
		RunUntil(() => exit.gameObject.activeSelf);
		MovePlayer(exit.position);

		Scoring scoring = stage.PlayerLogic.Scoring;
		Assert.Equal(1, scoring.LevelsComplete);
		Assert.Equal(GameGlobals.Score_TimeScore(0, scoring.CurrentTime), scoring.CurrentTimeScore);
		Assert.True(scoring.CurrentTimeScore > 0);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Same(stage, StageScript.Instance);
	}

	[Fact]
	public void PlayerDeathEndsTheRunWithStatsUnlocksAndTheScoreOnItsBoard()
	{
		// Nineteen games played before: this one unlocks the class that needs twenty.
		for (int i = 0; i < 19; i++)
			GameStats.GameFinished(false, apprentice, GameDifficulty.Hard);
		stage.PlayerLogic.Scoring.IncEnemyScore(1000000);

		stage.Player.SendMessage("Hurt", new DamageStruct(Teams.Enemy, 100000f, Vector3.forward, stage.Player.transform.position, 0f, null, EnemyStateEffects.None));

		Assert.False(stage.PlayerLogic.IsAlive);
		Assert.False(stage.IsPlaying);
		Assert.Equal(20, GameStats.GetGamesPlayed());
		Assert.True(UnlockManager.Instance.IsUnlocked("ClassVagabond"));
		Assert.Empty(UnlockManager.Instance.CheckClassUnlocks());

		EngineLoop.Frames(30);
		int place = -2;
		PlatformInterface.Instance.LeaderboardManager.BestPlace(PlayerIndex.One, ScoreLocations.World, ScorePeriod.AllTime, LeaderboardHelper.LeaderboardName(apprentice, GameDifficulty.Hard), null, (p, total, o) => place = p);
		RunUntil(() => place != -2);
		// Above every other score on the board.
		Assert.Equal(0, place);

		RunUntil(() => Application.loadedLevelName == "MainMenu", 300);
	}

	[Fact]
	public void WonGamePlaysTheEndingThatFitsItsRoomsClearedThenTheCredits()
	{
		// Four of the level's five rooms: at least 80%, the mixed ending.
		for (int i = 0; i < 4; i++)
			stage.PlayerLogic.Scoring.RoomClear(RoomTypes.Small);
		// Fire still held from the last fight skips nothing.
		WiiUGamePad.Press(GamePadButton.ZR);
		stage.GameWon();

		RunUntil(() => UnityEngine.Object.FindObjectOfType<EndingScript>() != null, 300);
		EndingScript ending = UnityEngine.Object.FindObjectOfType<EndingScript>();
		Assert.False(stage.Player.activeSelf);
		RunUntil(() => ending.label.text == Localization.Get("EndingMixed"));
		Assert.True(ending.MixedEnding.Slide.activeSelf);
		WiiUGamePad.Release(GamePadButton.ZR);
		RunUntil(() => ending.label.text == Localization.Get("EndingFinal"));
		RunUntil(() => Application.loadedLevelName == "Credits");
	}

	[Fact]
	public void SaveAndQuitThenResumeRestoresTheRun()
	{
		RoomScript room = StandardRoom();
		Enter(room);
		Clear(room.Fight, () => room.RoomState == RoomScript.RoomStates.Clear);
		stage.PlayerLogic.Health.Value -= 30f;
		float health = stage.PlayerLogic.Health.Value;
		int score = stage.PlayerLogic.Scoring.TotalScore;
		Vector3 position = stage.Player.transform.position;
		stage.Player.transform.rotation = Quaternion.Euler(0f, 135f, 0f);
		// A passive shrine effect whose factors are not saved is rebuilt on load.
		ShrineEffect slower = ShrineManager.GetEffect(ReduceAttackRate.EffectId);
		slower.ApplyEffect(false);
		stage.PlayerLogic.PlayerPerks.AddShrineEffect(slower);
		float fireRate = stage.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana1).Value;
		List<string> layout = stage.Rooms.Select(r => r.room.Definition.Id + r.transform.position).ToList();

		stage.SaveQuitInsideLevel();
		EngineLoop.Frame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		bool? available = null;
		StageScript.IsSaveAvailable(a => available = a);
		Assert.True(available);

		// The main menu's resume button: the saved game, read before the stage loads.
		GameManager.SetSetup(new ArcadeGameSetup(PlayerIndex.One) { LoadGame = true });
		GameManager.StartGame();
		GameManager.PrepareNextRound();
		StageScript.PrepareResumeGame();
		Assert.True(StageScript.ResumeGameReady);
		EngineLoop.LoadScene("Stage");
		EngineLoop.Frames(2);

		StageScript resumed = StageScript.Instance;
		Assert.NotSame(stage, resumed);
		Assert.Equal(layout, resumed.Rooms.Select(r => r.room.Definition.Id + r.transform.position).ToList());
		Assert.Equal(RoomScript.RoomStates.Clear, resumed.Rooms[stage.Rooms.IndexOf(room)].RoomState);
		Assert.Equal(health, resumed.PlayerLogic.Health.Value, 3);
		Assert.Equal(score, resumed.PlayerLogic.Scoring.TotalScore);
		Assert.Equal(position, resumed.Player.transform.position);
		Assert.Equal(135f, resumed.Player.transform.eulerAngles.y, 1);
		Assert.Same(apprentice, resumed.PlayerLogic.CharacterClass);
		Assert.Equal(fireRate, resumed.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana1).Value, 4);
		StageScript.IsSaveAvailable(a => available = a);
		Assert.False(available);
	}

	private static List<string> Labels()
	{
		return UIRoot.list[0].GetComponentsInChildren<UILabel>().Select(l => l.text).ToList();
	}

	[Fact]
	public void ShrineTooltipShowsItsPriceNearbyAndThePortalThatItNeedsTheKey()
	{
		RoomScript room = Room(RoomTypes.Shrine);
		Enter(room);
		string price = string.Format(Localization.Get("ShrineHealthTooltip"), Mathf.RoundToInt(stage.PlayerLogic.Health.MaxValue * GameGlobals.Shrine_SacrificeAmount(ShrineActualTypes.Health)));
		Assert.DoesNotContain(price, Labels());
		MovePlayer(Vector3.Lerp(room.RoomItemSpawn, room.transform.Find("Shrine").position, 0.5f));
		Assert.Contains(price, Labels());

		RoomScript exitRoom = Room(RoomTypes.Exit);
		Enter(exitRoom);
		MovePlayer(Vector3.Lerp(exitRoom.RoomItemSpawn, exitRoom.transform.Find("Portal").position, 0.75f));
		Assert.Contains(Localization.Get("KeyNeeded"), Labels());
	}

	// The second level of this seed has a hazard room.
	private RoomScript HazardRoom()
	{
		stage.LoadNextLevel();
		EngineLoop.Frames(2);
		return Room(RoomTypes.Hazard);
	}

	[Fact]
	public void FireFireballAndShockwaveTrapsGoOffInTheHazardRoom()
	{
		Transform traps = HazardRoom().transform.Find("Traps");
		bool fire = false, fireball = false, shockwave = false;
		RunUntil(() =>
		{
			fire |= traps.Find("FireTrap").GetComponent<PeriodicHurtScript>().enabled;
			fireball |= UnityEngine.Object.FindObjectOfType<BulletScript>() != null;
			shockwave |= UnityEngine.Object.FindObjectOfType<ShockwaveScript>() != null;
			return fire && fireball && shockwave;
		});
	}

	// A ring hurts the side its team fights: the player's amulet an enemy beside him, a trap's, of
	// no team, the player.
	[Fact]
	public void ShockwavesHurtTheOtherSide()
	{
		RoomScript room = StandardRoom();
		Enter(room);
		GameObject enemy = null;
		RunUntil(() => (enemy = stage.EnemiesAlive.FirstOrDefault()) != null);
		EnemyBehaviour hit = enemy.GetComponent<EnemyBehaviour>();
		enemy.transform.position = stage.Player.transform.position + new Vector3(2f, 0f, 0f);
		stage.PlayerLogic.EquipAmulet(AmuletManager.GetAmulet("AmuletShockwave"), 300, false);
		stage.PlayerLogic.CurrentAmulet.Amulet.UseAmulet();
		EngineLoop.Frames(10);
		Assert.True(hit.Health < hit.MaxHealth);

		Clear(room.Fight, () => room.RoomState == RoomScript.RoomStates.Clear);
		room = HazardRoom();
		room.transform.Find("Traps/FireballTrap").gameObject.SetActive(false);
		float health = stage.PlayerLogic.Health.Value;
		MovePlayer(room.transform.Find("Traps/ShockwaveTrap").position + new Vector3(3f, 0.1f, 0f));
		RunUntil(() => stage.PlayerLogic.Health.Value < health, 400);
	}

	[Fact]
	public void SpikesHurtOnlyWhileUpAfterTheirWarning()
	{
		RoomScript room = HazardRoom();
		Enter(room);
		Transform trap = room.transform.Find("Traps/SpikeTrap0");
		GameObject spikes = trap.Find("Spikes").gameObject;
		float health = stage.PlayerLogic.Health.Value;

		MovePlayer(trap.position);
		Assert.False(spikes.activeSelf);
		Assert.Equal(health, stage.PlayerLogic.Health.Value);
		RunUntil(() => spikes.activeSelf, 70);
		EngineLoop.Frame();
		Assert.True(stage.PlayerLogic.Health.Value < health);
		RunUntil(() => !spikes.activeSelf, 70);
	}
}
