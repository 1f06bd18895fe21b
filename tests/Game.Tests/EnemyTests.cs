using System;
using System.Collections.Generic;
using System.Reflection;
using Logic.CharacterClasses;
using Logic.GameEvents;
using Logic.RoomModifier;
using Lorrevia.GameUtils.Mode;
using Lorrevia.Utils;
using UnityEngine;
using Xunit;

// The enemies' jobs, with the enemy prefabs from Resources and the player that the stage creates.
public class EnemyTests : IDisposable
{
	private static readonly Vector3 Spot = new Vector3(0f, 500f, 0f);

	private StageScript stage;
	private PlayerLogicScript logic;
	private readonly FastRandom sharedRandom = GameMath.Random;

	public EnemyTests()
	{
		EngineLoop.Reset();
		// The first scene's GameInit sets up the platform and the pad; it does that once a process, so again here.
		typeof(GameInit).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		new GameObject("GameInit").AddComponent<GameInit>();
		GameManager.SetMainPlayer(PlayerIndex.One);
		UnlockManager.InitInstance(PlayerIndex.One);
		GameStats.InitInstance(PlayerIndex.One);
		// Waves roll their enemies and room modifiers from the shared random; a seed of its own keeps them the same whatever ran before.
		GameMath.Random = new FastRandom(25);

		stage = new GameObject("Stage").AddComponent<StageScript>();
		logic = stage.PlayerLogic;

		// A floor of its own, away from the dungeon.
		GameObject floor = new GameObject("Floor");
		floor.layer = GameGlobals.LayerLevel;
		floor.transform.position = Spot - new Vector3(0f, 0.5f, 0f);
		floor.AddComponent<BoxCollider>().size = new Vector3(60f, 1f, 60f);
		logic.transform.position = Spot;
		EngineLoop.Frames(2);
	}

	public void Dispose()
	{
		UnlockManager.ClearInstance();
		GameStats.ClearInstance();
		GameManager.ClearMainPlayer();
		EngineLoop.Reset();
		GameMath.Random = sharedRandom;
	}

	private EnemyBehaviour Place(string id, Vector3 offset)
	{
		GameObject prefab = Resources.Load<GameObject>(Resources.Load<EnemyDefinition>("EnemyDefinitions/" + id).ResourcePath);
		return (UnityEngine.Object.Instantiate(prefab, Spot + offset, Quaternion.identity) as GameObject).GetComponent<EnemyBehaviour>();
	}

	private float DistanceToPlayer(EnemyBehaviour enemy)
	{
		Vector3 d = enemy.transform.position - logic.transform.position;
		return new Vector2(d.x, d.z).magnitude;
	}

	private static void Hurt(EnemyBehaviour enemy, float damage, EnemyStateEffects effect = EnemyStateEffects.None)
	{
		enemy.gameObject.SendMessageUpwards("Hurt", new DamageStruct(Teams.Player, damage, Vector3.forward, enemy.transform.position, 0f, null, effect));
	}

	// A wave in the first standard room of the level, with its first enemy spawned.
	private WaveScript StartWave(params RoomModifier[] modifiers)
	{
		RoomScript room = stage.Rooms.Find(r => r.room.Definition.RoomType == RoomTypes.Small || r.room.Definition.RoomType == RoomTypes.Medium || r.room.Definition.RoomType == RoomTypes.Big);
		room.StartFight();
		WaveScript wave = (WaveScript)room.Fight;
		foreach (RoomModifier modifier in modifiers)
			modifier.Start(wave);
		for (int i = 0; i < 120 && wave.EnemiesAlive.Count == 0; i++)
			EngineLoop.Frame();
		Assert.NotEmpty(wave.EnemiesAlive);
		return wave;
	}

	[Fact]
	public void EnemyMovesTowardThePlayerAndAttacksWhenItsConditionsHold()
	{
		EnemyBehaviour imp = Place("Imp", new Vector3(0f, 1.5f, 15f));
		EnemyAttackData attack = imp.Attacks[0];
		attack.Conditions.Add(new EnemyAttackCondition { conditionType = EnemyAttackCondition.EnemyConditions.Health, comparisonType = EnemyAttackCondition.ComparisonTypes.Less, value = 20f });
		int attacks = 0;
		attack.Attack.OnAttack += () => attacks++;

		EngineLoop.Frames(240);

		// It came within its attack distance but held its fire at full health.
		Assert.True(DistanceToPlayer(imp) < 9f);
		Assert.Equal(0, attacks);

		Hurt(imp, 15f);
		EngineLoop.Frames(60);

		Assert.True(attacks > 0);
	}

	[Fact]
	public void EnemyAttackHurtsThePlayer()
	{
		List<DamageStruct> hits = new List<DamageStruct>();
		logic.OnHurt += hits.Add;
		float health = logic.Health.Value;
		Place("Kobold", new Vector3(0f, 0f, 4f));

		EngineLoop.Frames(300);

		Assert.NotEmpty(hits);
		Assert.Equal(Teams.Enemy, hits[0].Team);
		Assert.True(logic.Health.Value < health);
	}

	[Fact]
	public void EnemiesSpawnedOnOnePointBothMove()
	{
		EnemyBehaviour first = Place("Kobold", new Vector3(0f, 0f, 15f));
		EnemyBehaviour second = Place("Kobold", new Vector3(0f, 0f, 15f));

		EngineLoop.Frames(240);

		Assert.True(DistanceToPlayer(first) < 12f);
		Assert.True(DistanceToPlayer(second) < 12f);
	}

	[Fact]
	public void ChampionHasItsBoosts()
	{
		EnemyBehaviour strong = Place("Kobold", new Vector3(-3f, 0f, 10f));
		EnemyBehaviour fast = Place("Kobold", new Vector3(3f, 0f, 10f));
		strong.SetChampion(EnemyChampionTypes.Strong);
		fast.SetChampion(EnemyChampionTypes.Fast);
		EngineLoop.Frames(1);

		Assert.True(strong.IsChampion);
		Assert.Equal(EnemyChampionTypes.Strong, strong.ChampionType);
		Assert.Equal(40 * 2, strong.MaxHealth);
		Assert.Equal(strong.MaxHealth, strong.Health);
		Assert.Equal(3f, strong.DamageMultiplier, 3);
		Assert.Equal(1.15f, strong.transform.localScale.y, 3);
		Assert.Equal(1.75f, fast.SpeedMultiplier.Value, 3);
		Assert.Equal(1f, strong.SpeedMultiplier.Value, 3);
	}

	[Fact]
	public void PoisonSlowdownAndFreezeActAndEnd()
	{
		EnemyBehaviour slime = Place("Slime", new Vector3(0f, 0f, 12f));
		EngineLoop.Frames(1);
		float health = slime.Health;

		slime.ApplyState(EnemyStateEffects.Poison);
		Hurt(slime, 0f, EnemyStateEffects.Slowdown);
		slime.ApplyState(EnemyStateEffects.Freeze, null, 1f);
		Assert.Equal(0f, slime.SpeedMultiplier.Value);

		EngineLoop.Frames(63);
		Assert.Equal(0.5f, slime.SpeedMultiplier.Value, 3);
		Assert.Equal(health - 7f, slime.Health, 3);

		EngineLoop.Frames(260);
		Assert.Equal(1f, slime.SpeedMultiplier.Value, 3);

		// Six seconds of 7 a second, then no more.
		EngineLoop.Frames(120);
		Assert.Equal(health - 42f, slime.Health, 3);
	}

	[Fact]
	public void KilledEnemyDropsCountsInStatsAndScoringAndRaisesOnDie()
	{
		WaveScript wave = StartWave();
		EnemyBehaviour enemy = wave.EnemiesAlive[0].GetComponent<EnemyBehaviour>();
		EngineLoop.Frames(1);
		int deaths = GameStats.GetEnemyDeaths(enemy.Id);
		int killed = logic.Scoring.CurrentEnemiesKilled;
		int score = logic.Scoring.CurrentEnemyScore;
		bool? suicide = null;
		enemy.OnDie += (e, s) => suicide = s;

		Hurt(enemy, 10000f);
		EngineLoop.Frames(1);

		Assert.False(suicide);
		Assert.Equal(EnemyBehaviour.EnemyState.Dead, enemy.State);
		Assert.Equal(deaths + 1, GameStats.GetEnemyDeaths(enemy.Id));
		Assert.Equal(killed + 1, logic.Scoring.CurrentEnemiesKilled);
		Assert.True(logic.Scoring.CurrentEnemyScore > score);
		// The kill leaves its experience: its threat, doubled for a champion.
		int experience = enemy.Threat * (enemy.IsChampion ? 2 : 1);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<PickupScript>(), p => p.PickupType == PickupTypes.Experience && p.Amount == experience);
		Assert.DoesNotContain(enemy.gameObject, wave.EnemiesAlive);

		// A suicide counts nothing.
		EnemyBehaviour other = Place("Kobold", new Vector3(0f, 0f, 10f));
		EngineLoop.Frames(1);
		other.Suicide();
		Assert.Equal(killed + 1, logic.Scoring.CurrentEnemiesKilled);
	}

	[Fact]
	public void EnemyThatDividesOrExplodesOnDeathDoesSo()
	{
		WaveScript wave = StartWave(new Necromancy(), new Fireworks());
		EnemyBehaviour enemy = wave.EnemiesAlive[0].GetComponent<EnemyBehaviour>();
		enemy.transform.position = Spot + new Vector3(0f, 0f, 1.5f);
		EngineLoop.Frames(1);
		List<DamageStruct> hits = new List<DamageStruct>();
		logic.OnHurt += hits.Add;

		Hurt(enemy, 10000f);
		EngineLoop.Frames(1);

		EnemyBehaviour copy = wave.EnemiesAlive.ConvertAll(o => o.GetComponent<EnemyBehaviour>()).Find(e => e.IsSpawn && e.ParentId == enemy.Id);
		Assert.NotNull(copy);
		Assert.Equal(enemy.Id, copy.Id);
		Assert.Contains(hits, h => h.Team == Teams.None && h.Damage > 0f);
	}

	[Fact]
	public void EachMoveMovesAsItsOwnStartMoveStatesAndFieldsSetIt()
	{
		EnemyBehaviour slime = Place("Slime", new Vector3(0f, 0f, 12f));
		EnemyBehaviour imp = Place("Imp", new Vector3(-12f, 2.5f, 0f));
		EnemyBehaviour orc = Place("Orc", new Vector3(12f, 0f, 0f));
		float top = 0f;
		for (int i = 0; i < 120; i++)
		{
			EngineLoop.Frame();
			top = Mathf.Max(top, slime.transform.position.y - Spot.y);
		}

		// The jumper leapt and came down within its RadiusAroundPlayer of the player.
		Assert.True(top > 1f);
		Assert.True(slime.transform.position.y - Spot.y < 0.1f);
		Assert.True(DistanceToPlayer(slime) < 3f);

		// The flyer climbed to its flight height and stopped at its attack distance.
		EngineLoop.Frames(120);
		Assert.True(imp.transform.position.y - Spot.y > 3f);
		Assert.InRange(DistanceToPlayer(imp), 6f, 8f);

		// Hit, the dodger steps sideways across the line to the player, then attacks.
		Vector3 before = orc.transform.position;
		Vector2 toPlayer = (logic.transform.position - before)._XZ().normalized;
		Hurt(orc, 1f);
		EngineLoop.Frames(25);
		Vector2 step = (orc.transform.position - before)._XZ();
		Assert.IsType<EnemyDodgeBehaviour>(orc.CurrentMove);
		Assert.True(Mathf.Abs(step.x * toPlayer.y - step.y * toPlayer.x) > 1.5f && Mathf.Abs(Vector2.Dot(step, toPlayer)) < 1f);
	}

	[Fact]
	public void ShamansCircleAttackFiresAllItsBolts()
	{
		// In play the clock has run a while before a fight, and its sum of frame steps then falls short of a round interval.
		EngineLoop.Frames(600);
		EnemyBehaviour shaman = Place("Shaman", new Vector3(0f, 2.5f, 10f));
		CircleAttack circle = shaman.GetComponent<CircleAttack>();
		// Each bolt's heading as it leaves, and the player's bearing from the Shaman as the first leaves.
		List<ProjectileScript> bolts = new List<ProjectileScript>();
		List<float> headings = new List<float>();
		float bearing = 0f;
		// Counted from the start until a second after the attack begins, before the next one can.
		int left = 600;
		circle.OnAttack += () => left = 60;
		for (; left > 0; left--)
		{
			EngineLoop.Frame();
			foreach (ProjectileScript bolt in UnityEngine.Object.FindObjectsOfType<ProjectileScript>())
				if (!bolts.Contains(bolt))
				{
					if (bolts.Count == 0)
						bearing = (logic.transform.position - shaman.transform.position)._XZ().VectorAngle() * Mathf.Rad2Deg;
					bolts.Add(bolt);
					headings.Add(bolt.transform.forward._XZ().VectorAngle() * Mathf.Rad2Deg);
				}
		}

		Assert.Equal(8, circle.NumAttacks);
		Assert.Equal(circle.NumAttacks, bolts.Count);
		Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(headings[0], bearing)), 0f, 5f);
		for (int i = 1; i < headings.Count; i++)
			Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(headings[i], headings[i - 1])), 10f, 180f);
	}

	[Fact]
	public void OrcAndShamanJoinTheFightsAndTheirKillsCountTowardTheirClasses()
	{
		Localization.LoadCSV(Resources.Load<TextAsset>("Languages/Languages"));
		Localization.language = "English";

		// The picks of ten fights, made as a wave makes them on this level.
		List<string> picked = new List<string>();
		FastRandom random = new FastRandom(1);
		for (int i = 0; i < 10; i++)
			picked.AddRange(EnemyDefinitionManager.RandomEnemies(2, GameGlobals.AvailableSpawnCategories, stage.CurrentLevel, stage.Difficulty, random).ConvertAll(d => d.Id));
		Assert.Contains("Orc", picked);
		Assert.Contains("Shaman", picked);

		int orcs = GameStats.GetEnemyDeaths("Orc");
		int shamans = GameStats.GetEnemyDeaths("Shaman");
		Hurt(Place("Orc", new Vector3(0f, 0f, 10f)), 10000f);
		Hurt(Place("Shaman", new Vector3(0f, 2.5f, -10f)), 10000f);

		// The character choice screen's sheet of each locked class shows the count.
		CharacterSheetScript sheet = new GameObject("Sheet").AddComponent<CharacterSheetScript>();
		sheet.NameLabel = new GameObject("Name").AddComponent<UILabel>();
		sheet.TitleLabel = new GameObject("Title").AddComponent<UILabel>();
		sheet.DescriptionLabel = new GameObject("Description").AddComponent<UILabel>();
		sheet.SetCharacter(CharacterClassManager.GetClass(Battlemage.ClassId));
		Assert.Equal("Defeat orcs: " + (orcs + 1) + "/120", sheet.DescriptionLabel.text);
		sheet.SetCharacter(CharacterClassManager.GetClass(Shaman.ClassId));
		Assert.Equal("Defeat shamans: " + (shamans + 1) + "/40", sheet.DescriptionLabel.text);
	}
}
