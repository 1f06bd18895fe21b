/*
 * Holds the game's tuning numbers and the formulas built on them, in one static class with no
 * instance state. Callers pass in a level index, a difficulty, a room type, a champion or effect
 * type, or a FastRandom, and get back multipliers, counts, scores, timings, colors or a randomly
 * picked category. Most methods are plain lookups or arithmetic. The random pickers draw either
 * from a FastRandom argument, so a caller-seeded generator decides the result, or from
 * GameMath.Random. Shared state is limited to Unity layer indices resolved once, three mutable
 * room-chance fields, and a static scratch list that the weighted drop pickers clear and refill on
 * every call.
 */
using Lorrevia.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GameGlobals
{

	#region Constants
	//---------- Settings -------------
	public const float RagdollMass 					= 3.0f;
	public const float RagdollImpulseVelocity 		= 6f;
	
	public const float EnemyMaxYSpeed 				= 10.0f;
	
	public const float MinFieldOfView 				= 47.0f;
	public const float MaxFieldOfView 				= 84.0f;
	
	public const float MinHudScale 					= 0.5f;
	public const float MaxHudScale 					= 1.0f;

	public const int MaxSimultaneousEnemies			= 20;
	public const int MaxPlayerLevel					= 99;
	
	public const float MinEnemyFadeInTime			= 0.5f;
	public const float MaxEnemyFadeInTime			= 1.0f;
	
	public const float BossFadeInTime				= 4.75f;
	
	public const float BossFadeInSequenceTime		= 4.0f;
	public const float ShowSecretSequenceTime		= 10.0f;
	public const float ShowShrineSequenceTime		= 5.0f;
	
	public const float KeyAnimationInSequenceTime	= 2.0f;

	public const float EnemyFadeOutTime				= 2f;

	public const float MinPlayerSpawnDistance		= 18f;
	
	/// <summary>
	/// Read by Champion_DropBoost, which multiplies it by the champion drop rate passed in.
	/// </summary>
	public const float Champion_ExpBoost			= 2f;
	public const float RoomModifierChance			= 0.2f;

	public const float WeaponMaxAimDistance			= 100f;
	public const float WeaponMinAimDistance			= 5f;
	
	public const float MinGamepadSensitivity		= 68.75494f;
	public const float MaxGamepadSensitivity		= 257.83102f;
	
	public const float ZoomSensitivity				= 0.5f;

	public const float MinMouseSensitivity			= 0.1f;
	public const float MaxMouseSensitivity			= 12f;

	//---------- Player stats ------------
	public const float ManaRegenerationRate			= 8.0f;
	public const float ManaShieldHealthConversion	= 2.0f;
	/// <summary>
	/// GetCategoryRandomWeight also returns this value as the weight for ground enemies, so
	/// changing the player's height also changes that weight.
	/// </summary>
	public const float PlayerHeight					= 1.8f;
	
	//---------- AI -------------
	public const float ImpulseFadeOut				= 5f;

	//---------- Experience -----------
	public const int TreasureDropExperience			= 20;
	public const int LevelUpMaxHealthIncrease		= 5;
	public const int LevelUpHealthIncrease			= 20;
	public const int LevelUpMaxManaFreeIncrease		= 2;
	public const int LevelUpMaxManaIncrease 		= 5;
	public const int WeaponPickAmmo					= 40;
	
	//---------- Room Drop Timings ----
	public const float Wave_SpawnInterval			= 0.66f;
	public const float Wave_EnemyDeathWait			= 2f;
	
	public const float Scavenge_EnemySpawnInterval	= 1.33f;
	public const float Scavenge_ItemSpawnInterval	= 1.5f;
	public const float Scavenge_EnemyDeathWait		= 15f;
	
	public const float Obelisk_SpawnInterval		= 0.66f;
	public const float Obelisk_EnemyDeathWait		= 8f;

	/// <summary>
	/// ThreatPointsPerDrop is also the score weight and the base health weight in
	/// GetRandomDropType. The boss and obelisk values are the divisors that turn a fight's threat
	/// into a drop count in BossDropAmmoCount and ObeliskDropAmmoCount.
	/// </summary>
	public const float ThreatPointsPerDrop			= 20f;
	public const float BossThreatPointsPerDrop		= 50f;
	public const float ObeliskThreatPointsPerDrop	= 40f;
	public const float ObeliskThreatPointsPerScoreDrop= 60f;
	public const float ThreatPointsPerExtraEnemyDrop= 30f;
	
	public const float PerkSelection_LevelUpPerkChance	= 0.5f;

	//---------- Pickups --------------
	public const float PickupDisappearTime			= 1f;
	public const float PickupStartingSpeed			= 8f;
	public const float PickupStartingYSpeed			= 7f;
	public const float PickupGrabDistance			= 1f;
	public const float PickupWeaponGrabDistance		= 2f;
	public const float PickupAttractTime			= 1f;

	#endregion

	#region Layers
	/// <summary>
	/// Resolved by name once, when the class's static fields are initialized. Unity's
	/// LayerMask.NameToLayer returns -1 for a name that is not defined in the project's layer
	/// settings.
	/// </summary>
	public static readonly int LayerLevel 			= LayerMask.NameToLayer("Level");
	public static readonly int LayerCharacter 		= LayerMask.NameToLayer("Character");
	public static readonly int LayerTrigger 		= LayerMask.NameToLayer("Trigger");
	public static readonly int LayerProjectile 		= LayerMask.NameToLayer("Projectile");
	public static readonly int LayerBreakableProjectile	= LayerMask.NameToLayer("BreakableProjectile");
	public static readonly int LayerUI 				= LayerMask.NameToLayer("NGUI");
	public static readonly int LayerDefault    		= LayerMask.NameToLayer("Default");
	public static readonly int Layer2DUI			= LayerMask.NameToLayer("2D UI");

	public static readonly int LayerDebris 			= LayerMask.NameToLayer("BreakableDebris");
	public static readonly int LayerDecoration 		= LayerMask.NameToLayer("BreakableDecoration");
	
	public static readonly string TagPlayer			= "Player";
	public static readonly string TagEnemy			= "Enemy";
	#endregion

	#region Fight Stats
	/// <summary>
	/// The two categories enemies spawn from. GetCategoryRandomWeight gives them weights of 1.8 and
	/// 0.8.
	/// </summary>
	public static readonly List<EnemyCategories> AvailableSpawnCategories	=
		new List<EnemyCategories>(2) {	EnemyCategories.Ground,	
										EnemyCategories.Fly };


	/// <summary>
	/// At level 0 the result is always Wave. From level 1 on, rolls below 8 give Scavenge and every
	/// other roll gives Wave.
	/// </summary>
	public static FightScript.FightTypes GetRoomFightType(FastRandom random, int currentLevel) {
		var fightRoll = random.Next(100);
		if(currentLevel >= 1) {
			if(fightRoll < 8) return FightScript.FightTypes.Scavenge;
			return FightScript.FightTypes.Wave;
		}
		return FightScript.FightTypes.Wave;
	}
	#endregion

	#region Amounts
	/// <summary>
	/// Every difficulty gets 5. Endless and DailyChallenge are listed separately but reach the same
	/// value as the default branch.
	/// </summary>
	public static int MaxPerkLevel(GameDifficulty difficulty) {
		switch(difficulty) {
			default:
				return 5;
			case GameDifficulty.Endless: 
			case GameDifficulty.DailyChallenge: 
				return 5;
		}
	}
	#endregion

	#region Levels
	/// <summary>
	/// Easy and Normal end after level index 4 and Hard after 5. Endless and DailyChallenge return
	/// int.MaxValue, so a level index never reaches their final level.
	/// </summary>
	public static int FinalLevel(GameDifficulty difficulty) {
		switch(difficulty) {
			case GameDifficulty.Easy:
			case GameDifficulty.Normal:
			default:
				return 4;
			case GameDifficulty.Hard:
				return 5;
			case GameDifficulty.Endless:
			case GameDifficulty.DailyChallenge:
				return int.MaxValue;
		}
	}

	/// <summary>
	/// Hard gives 0.5. Every other difficulty, including values not listed, gives 0.6.
	/// </summary>
	public static float DropChance(GameDifficulty difficulty) {
		switch (difficulty) {
			case GameDifficulty.Easy:
			case GameDifficulty.Normal: return 0.6f;
			case GameDifficulty.Hard: return 0.5f;
			case GameDifficulty.Endless:
			case GameDifficulty.DailyChallenge:
			default:
				return 0.6f;
		}
	}
	
	/// <summary>
	/// C# runs static field initializers in textual order. These three chances must stay above
	/// Dungeon_RoomTypes, otherwise the list would capture their default value 0. Each float is
	/// copied into a KeyValuePair, so reassigning a field later does not change the list.
	/// </summary>
	static float Dungeon_SmallRoomChance = 0.35f;
	static float Dungeon_MediumRoomChance = 0.45f;
	static float Dungeon_BigRoomChance = 0.2f;
	
	/// <summary>
	/// The three chances sum to 1.0 (0.35 + 0.45 + 0.2), pairing each room size with its share.
	/// </summary>
	public static readonly List<KeyValuePair<float, RoomTypes>> Dungeon_RoomTypes = 
		new List<KeyValuePair<float,RoomTypes>>(3) { 
			new KeyValuePair<float, RoomTypes>(Dungeon_SmallRoomChance, RoomTypes.Small),
			new KeyValuePair<float, RoomTypes>(Dungeon_MediumRoomChance, RoomTypes.Medium),
			new KeyValuePair<float, RoomTypes>(Dungeon_BigRoomChance, RoomTypes.Big)};

	/// <summary>
	/// True only for the three sizes listed in Dungeon_RoomTypes. Any other RoomTypes value counts
	/// as non-standard.
	/// </summary>
	public static bool IsStandardRoom(RoomTypes roomType) {
		return roomType == RoomTypes.Small || roomType == RoomTypes.Medium || roomType == RoomTypes.Big;
	}
	
	/// <summary>
	/// For Endless and DailyChallenge the count is fixed at 2. Otherwise integer division adds one
	/// room for every two levels, so level 3 gives 2 + 1 = 3 and level 4 gives 4.
	/// </summary>
	public static int SpecialRoomCount(int currentLevel, GameDifficulty difficulty) {
		if(difficulty == GameDifficulty.Endless || difficulty == GameDifficulty.DailyChallenge) {
			return 2;
		} else {
			return 2 + (currentLevel / 2);
		}	
	}
	#endregion

	#region Endless Global Change Settings
	/// <summary>
	/// The loop adds step * i for i from 1 to increments, giving 1 + step * n(n+1)/2. With step
	/// 0.25 and increments 3 this is 1 + 0.25 * 6 = 2.5. An increments value of zero or less skips
	/// the loop and returns 1.
	/// </summary>
	public static float Endless_DamageBoost(int increments, GameDifficulty difficulty) {
		var dmg = 1f;
		var endlessBoostPerLevel = difficulty == GameDifficulty.DailyChallenge ? 
			0.5f : 0.25f;
		for(int i = 1; i <= increments; i++) {
			var dmgIncrease = endlessBoostPerLevel * i;
			dmg += dmgIncrease;
		}
		return dmg;
	}
	/// <summary>
	/// Multiplies the two boosts and adds 25% per loop. For loops 2, damageBoost 2.5 and speedBoost
	/// 1.15 this is 2.5 * 1.15 * 1.5 = 4.3125.
	/// </summary>
	public static float Endless_BossDamageBoost(int loops, float damageBoost, float speedBoost) {
		return damageBoost * speedBoost * (1 + loops * 0.25f);
	}

	/// <summary>
	/// Same shape as Endless_BossDamageBoost, but with the health boost as the first factor.
	/// </summary>
	public static float Endless_BossHealthBoost(int loops, float healthBoost, float speedBoost) {
		return healthBoost * speedBoost * (1 + loops * 0.25f);
	}

	/// <summary>
	/// Same triangular growth as Endless_DamageBoost. For DailyChallenge with increments 2 this is
	/// 1 + 0.3 * (1 + 2) = 1.9.
	/// </summary>
	public static float Endless_HealthBoost(int increments, GameDifficulty difficulty) {
		var hp = 1f;
		var endlessBoostPerLevel = difficulty == GameDifficulty.DailyChallenge ? 
			0.3f : 0.2f;
		for(int i = 1; i <= increments; i++) {
			var hpIncrease = endlessBoostPerLevel * i;
			hp += hpIncrease;
		}
		return hp;
	}

	/// <summary>
	/// For a non-daily run with increments 4 this is 1 + 0.05 * 10 = 1.5.
	/// </summary>
	public static float Endless_SpeedBoost(int increments, GameDifficulty difficulty) {
		var speed = 1f;
		var endlessBoostPerLevel = difficulty == GameDifficulty.DailyChallenge ? 
			0.1f : 0.05f;
		for(int i = 1; i <= increments; i++) {
			var growth = endlessBoostPerLevel* i;
			speed += growth;
		}
		return speed;
	}

	/// <summary>
	/// Uses the same steps as Endless_DamageBoost (0.25, or 0.5 for DailyChallenge), so the two
	/// boosts grow identically.
	/// </summary>
	public static float Endless_ChampionBoost(int increments, GameDifficulty difficulty) {
		var champion = 1f;
		var endlessBoostPerLevel = difficulty == GameDifficulty.DailyChallenge ? 
			0.5f : 0.25f;
		for(int i = 1; i <= increments; i++) {
			var growth = endlessBoostPerLevel * i;
			champion += growth;
		}
		return champion;
	}
	#endregion

	#region Damage
	/// <summary>
	/// A 5% base chance scaled by both factors. A rate of 1 with a champion boost of 2.5 gives
	/// 0.125.
	/// </summary>
	public static float ChampionEnemyChance(float championSpawnRate, float championBoost) {
		return 0.05f * championSpawnRate * championBoost;
	}

	public static float Champion_DropBoost(float championDropRate) {
		return Champion_ExpBoost * championDropRate;
	}

	/// <summary>
	/// Starting the range at 1 leaves out case 0, Fast, when fast champions are disallowed. The
	/// default label also maps to Fast, so any value outside 0–3 gives Fast.
	/// </summary>
	public static EnemyChampionTypes RandomChampionType (bool disallowFastChampion) {
		int rand;
		if(disallowFastChampion) {
			rand = GameMath.Random.Next(1, 4);
		} else {
			rand = GameMath.Random.Next(4);
		}
		
		switch (rand) {
			default:
			case 0: return EnemyChampionTypes.Fast;
			case 1: return EnemyChampionTypes.Strong;
			case 2: return EnemyChampionTypes.Tough;
			case 3: return EnemyChampionTypes.Invisible;
		}
	}

	/// <summary>
	/// Easy halves damage and Hard multiplies it by 1.8. Normal, Endless, DailyChallenge and
	/// unlisted values use 1.
	/// </summary>
	public static float DamageBoost(GameDifficulty difficulty) {
		switch (difficulty) {
			case GameDifficulty.Easy: return 0.5f;
			case GameDifficulty.Hard: return 1.8f;
			case GameDifficulty.Endless:
			case GameDifficulty.DailyChallenge:
				return 1f;
			case GameDifficulty.Normal:
			default: 
				return 1f;
		}
	}

	/// <summary>
	/// This table and the speed, health and scale tables below define each champion type together.
	/// Strong deals triple damage, Fast moves 1.75 times as fast, Tough has 4x health and the
	/// largest scale of 1.25, and Invisible gets 1.25 speed and 1.5 health. Unlisted types get 1
	/// everywhere.
	/// </summary>
	public static float Champion_DamageBoost(EnemyChampionTypes championType) {
		switch (championType) {
			case EnemyChampionTypes.Tough: return 1.0f;
			case EnemyChampionTypes.Strong: return 3.0f;
			case EnemyChampionTypes.Fast: return 1.0f;
			case EnemyChampionTypes.Invisible: return 1f;
			default: return 1f;
		}
	}

	public static float Champion_SpeedBoost(EnemyChampionTypes championType) {
		switch (championType) {
			case EnemyChampionTypes.Tough: return 1.0f;
			case EnemyChampionTypes.Strong: return 1.0f;
			case EnemyChampionTypes.Fast: return 1.75f;
			case EnemyChampionTypes.Invisible: return 1.25f;
			default: return 1f;
		}
	}

	public static float Champion_HealthBoost(EnemyChampionTypes championType) {
		switch (championType) {
			case EnemyChampionTypes.Invisible: return 1.5f;
			case EnemyChampionTypes.Tough: return 4f;
			case EnemyChampionTypes.Fast: return 2f;
			case EnemyChampionTypes.Strong: return 2f;
			default: return 1f;
		}
	}

	public static float Champion_Scale(EnemyChampionTypes championType) {
		switch (championType) {
			case EnemyChampionTypes.Invisible: return 1.1f;
			case EnemyChampionTypes.Fast: return 1.15f;
			case EnemyChampionTypes.Strong: return 1.15f;
			case EnemyChampionTypes.Tough: return 1.25f;
			default: return 1f;
		}
	}
	#endregion

	#region Shrines	
	/// <summary>
	/// Health shrines take 0.25 and the three mana shrines 0.5. Free and unlisted shrine types take
	/// 0.
	/// </summary>
	public static float Shrine_SacrificeAmount(ShrineActualTypes shrineType) {
		switch(shrineType) {
			case ShrineActualTypes.Health: return .25f;
			case ShrineActualTypes.Mana1:
			case ShrineActualTypes.Mana2:
			case ShrineActualTypes.Mana3:  return .5f;
			default: return 0f;
		}
	}

	/// <summary>
	/// The two thresholds cut the roll into three bands: Good below minGood, Mixed up to minBad,
	/// Bad above. Free gives 50/30/20 and Health 75/20/5. With goodEffects, minBad becomes 100, so
	/// no roll below 100 gives Bad. Unlisted shrine types fall through to the Free numbers.
	/// </summary>
	public static ShrineEffectCategories Shrine_GetShrineResults(ShrineActualTypes shrineType, bool goodEffects, FastRandom random) {
		int minGood, minBad;
		switch(shrineType) {
			default:
			case ShrineActualTypes.Free: 
				minGood = 50;
				minBad = 80;
				if(goodEffects) {
					minGood = 65;
					minBad = 100;
				}
				break;
			case ShrineActualTypes.Health: 
				minGood = 75;
				minBad = 95;
				if(goodEffects) {
					minGood = 85;
					minBad = 100;
				}
				break;
			case ShrineActualTypes.Mana1: 
			case ShrineActualTypes.Mana2: 
			case ShrineActualTypes.Mana3: 
				minGood = 60; 
				minBad = 85;
				if(goodEffects) {
					minGood = 75;
					minBad = 100;
				}
				break;
		}
		
		// Uses the caller's FastRandom, so the shrine outcome follows that generator's sequence.
		var rand = random.Next(100);

		if(rand < minGood) return ShrineEffectCategories.Good;
		if(rand < minBad)  return ShrineEffectCategories.Mixed;
		
		return ShrineEffectCategories.Bad;
	}
	#endregion

	#region Themes
	/// <summary>
	/// For the standard difficulties, index 0 and any index above 5 or below 0 give Temple, 1 gives
	/// Quarry, 2–3 give Church and 4–5 give Castle.
	/// </summary>
	public static RoomThemes GetLevelTheme(int levelIndex, GameDifficulty difficulty) {
		switch(difficulty) {
			case GameDifficulty.Easy: 
			case GameDifficulty.Normal: 
			case GameDifficulty.Hard:	
			default:
				switch(levelIndex) {
					case 0:
					default: return RoomThemes.Temple;
					case 1:  return RoomThemes.Quarry;
					case 2:
					case 3:  return RoomThemes.Church;
					case 4:
					case 5:		return RoomThemes.Castle ;
				}
			case GameDifficulty.Endless: 
			case GameDifficulty.DailyChallenge:
				// Cycles through the enum values 0–3 by index, so level 5 gives the theme with
				// value 1. This relies on the first four RoomThemes members having those values.
				return (RoomThemes)(levelIndex % 4);
		}
	}
	#endregion

	#region Score
	/// <summary>
	/// Big rooms give 8000 and Medium rooms 5000. Small and every other room type give 3000.
	/// </summary>
	public static int Score_RoomScore(RoomTypes roomType) {
		switch(roomType) {
			case RoomTypes.Big: return 8000;
			case RoomTypes.Medium: return 5000;
			default: return 3000;
		}
	}

	/// <summary>
	/// Twenty points per experience point, so 150 experience scores 3000.
	/// </summary>
	public static int Score_ExperienceScore(int experience) {
		return experience * 20;
	}
	
	public static int Score_PickupScore(int pickups) {
		return pickups * 2500;
	}

	/// <summary>
	/// Adds 20000 * (1 + 2i) for each completed level, which totals 20000 * levels². For 3 levels
	/// this is 20000 + 60000 + 100000 = 180000. Zero or negative counts give 0.
	/// </summary>
	public static int Score_LevelsCompleteScore(int levels) {
		var score = 0;
		for(int i = 0; i < levels; i++) {
			score += Score_LevelCompleteScore(i);
		}
		return score;
	}

	/// <summary>
	/// The Max clamp only matters for negative indices. Index -1 would give -20000 and is raised to
	/// 0.
	/// </summary>
	public static int Score_LevelCompleteScore(int levelIndex) {
		return Math.Max(20000 * (1 + levelIndex * 2), 0);
	}

	/// <summary>
	/// Par time grows by 300 per level from 600, so level 2 has a par of 1200.
	/// </summary>
	public static int LevelParTime(int levelIndex) {
		return 600 + 300 * levelIndex;
	}

	/// <summary>
	/// Each second under par is worth 40 points. At level 1 (par 900), finishing in 700 seconds
	/// scores 200 * 40 = 8000. Finishing at or over par scores 0.
	/// </summary>
	public static int Score_TimeScore(int levelIndex, int seconds) {
		return Math.Max(0, LevelParTime(levelIndex) - seconds) * 40;
	}

	/// <summary>
	/// Normal, Easy and unlisted difficulties share 200 + 100 per level. Hard at level 2 needs 300
	/// + 300 = 600. Endless and DailyChallenge at level 2 need 540.
	/// </summary>
	public static int GetNextExperienceValue (int currentLevel, GameDifficulty difficulty) {
		switch(difficulty) {
			default: 
			case GameDifficulty.Normal: return 200 + (currentLevel * 100);
			case GameDifficulty.Hard:	return 300 + (currentLevel * 150);
			case GameDifficulty.Easy:	return 200 + (currentLevel * 100);
			case GameDifficulty.Endless:
			case GameDifficulty.DailyChallenge:
				return 240 + (currentLevel * 150);
				
		}
	}
	#endregion

	/// <summary>
	/// Returns the enum member's name, or its number as a string for a value with no named member.
	/// </summary>
	public static string GetPickupName(PickupTypes type) {
		return type.ToString();
	}

	#region Rooms
	/// <summary>
	/// Easy, Normal, Hard and unlisted difficulties grow by one room per level, so level 3 has 8
	/// rooms. Endless is fixed at 6 rooms and DailyChallenge at 5.
	/// </summary>
	public static int GetLevelRoomCount(int level, GameDifficulty difficulty) {
		switch(difficulty) {
			default:
			case GameDifficulty.Easy:
			case GameDifficulty.Normal: 
				return 5 + level;
			case GameDifficulty.Hard: 	
				return 5 + level;
			case GameDifficulty.Endless: 
				return 6;
			case GameDifficulty.DailyChallenge: 
				return 5;
		}
	}
	#endregion

	#region EnemyState

	/// <summary>
	/// Only poison does damage over time. At the base duration of 6 seconds, 7 per second adds up
	/// to 42.
	/// </summary>
	public static float StateEffectDamagePerSecond(EnemyStateEffects state) {
		switch (state) {
			case EnemyStateEffects.Poison: return 7f;
			default:
				return 0f;
		}
	}

	/// <summary>
	/// Base durations are scaled by durationFactor. A factor of 1.5 gives 9 s of poison, 7.5 s of
	/// slowdown and 3 s of freeze. Other effects last 0.
	/// </summary>
	public static float StateEffectDuration(EnemyStateEffects state, float durationFactor) {
		switch (state) {
			case EnemyStateEffects.Poison: return 6f * durationFactor;
			case EnemyStateEffects.Slowdown: return 5f * durationFactor;
			case EnemyStateEffects.Freeze: return 2f * durationFactor;
			default: return 0f;
		}
	}

	/// <summary>
	/// A multiplier on enemy speed: slowdown halves it, freeze stops it, and any other effect
	/// leaves it unchanged.
	/// </summary>
	public static float StateEffectSpeedModifier(EnemyStateEffects state) {
		switch (state) {
			case EnemyStateEffects.Slowdown: return 0.5f;
			case EnemyStateEffects.Freeze: return 0f;
			default: return 1f;
		}
	}
	#endregion

	/// <summary>
	/// Rolls below 30 give 1 variation, below 80 give 2 and below 95 give 3. The top band gives 10
	/// from level 1 on, but 3 at level 0. A value of 10 falls to the default branch in
	/// GetWaveDetails.
	/// </summary>
	public static int GetWaveEnemyVariations(FastRandom random, int currentLevel) {
		var rand = random.Next (100);
		if(rand < 30) return 1;
		if(rand < 80) return 2;
		if(rand < 95) return 3;
		if(currentLevel >= 1) {
			return 10;
		}
		
		return 3;
	}
	
	/// <summary>
	/// Same banding as GetWaveEnemyVariations, with four bands before the level check.
	/// </summary>
	public static int GetObeliskEnemyVariations(FastRandom random, int currentLevel) {
		var rand = random.Next (100);
		if(rand < 10) return 1; //10% chance
		if(rand < 50) return 2; //40% chance
		if(rand < 80) return 3; //30% chance
		if(rand < 95) return 4; //15% chance
		if(currentLevel >= 1) {
			return 10;
		}
		
		return 4; //5% chance
	}
	
	/// <summary>
	/// Ground enemies get 1.8 (the PlayerHeight value), flying enemies 0.8, and any other category
	/// 1.
	/// </summary>
	public static float GetCategoryRandomWeight(EnemyCategories category) {
		switch(category) {
			case EnemyCategories.Ground: return PlayerHeight;
			case EnemyCategories.Fly: return 0.8f;
			default: return 1.0f;
		}
	}

	/// <summary>
	/// The threat and health bases come from the difficulty and grow with the level; they are then
	/// scaled by room size and enemy variety. Normal, level 2, Medium, variety 2: threat 110 * 1.15
	/// * 1.2 = 151.8, truncated to 151; health 220 * 1.3 = 286. Small and unlisted rooms keep 0.85
	/// and 1.
	/// </summary>
	public static void GetWaveDetails(int level, GameDifficulty difficulty, RoomTypes roomType, int enemyVariety, out int waveThreat, out int waveHealth) {
		var lengthThreatMultiplier = 0.85f;
		var healthMultiplier = 1f;
		switch(roomType) {
			default: break;
			case RoomTypes.Medium: lengthThreatMultiplier = 1.15f;
				healthMultiplier = 1.3f;
				break;
			case RoomTypes.Big: lengthThreatMultiplier = 1.6f;
				healthMultiplier = 1.8f;
				break;
		}
		
		// Fewer kinds of enemy raise the threat budget. A variety of 1 gives 1.35; any value
		// outside 1–3, such as 10, gives 0.9.
		var enemyDiversityThreatMultiplier = 0.9f;
		switch(enemyVariety) {
			case 1: enemyDiversityThreatMultiplier = 1.35f; break;
			case 2: enemyDiversityThreatMultiplier = 1.2f; break;
			case 3: enemyDiversityThreatMultiplier = 1f; break;
			default: break;
		}
		
		// Normal, Hard and unlisted difficulties take the default branch, which has the same
		// numbers as Endless and DailyChallenge. Only Easy is lower.
		switch (difficulty) {
			default:
				waveThreat = 50 + (30 * level);
				waveHealth = 100 + (60 * level);
				break;

			case GameDifficulty.Easy:
				waveThreat = 40 + (24 * level);
				waveHealth = 80 + (48 * level);

				break;
			case GameDifficulty.Endless:
			case GameDifficulty.DailyChallenge:
				waveThreat = 50 + (30 * level);
				waveHealth = 100 + (60 * level);
				break;
		}
		
		// The casts truncate toward zero, so fractional threat and health are dropped rather than
		// rounded.
		waveThreat = (int)(waveThreat * lengthThreatMultiplier * enemyDiversityThreatMultiplier);
		waveHealth = (int)(waveHealth * healthMultiplier);
	}
	#region Objectives Helpers
	/// <summary>
	/// Rolls below 40 give 2 obelisks, below 80 give 3, and the rest give 4.
	/// </summary>
	public static int GetObeliskCount(FastRandom random) {
		var rand = random.Next(100);
		if(rand < 40) return 2; //40% chance
		if(rand < 80) return 3; //40% chance
		
		return 4; //20% chance
	}

	/// <summary>
	/// Total obelisk health and experience are split evenly across crystalCount. Normal, level 1, 3
	/// crystals, variety 2: health 675 / 3 = 225, experience 425 / 3 = 141, threat 128 * 1.2 =
	/// 153.6, truncated to 153. Varieties outside 1–4 keep 1.0.
	/// </summary>
	public static void GetObeliskFightDetails(int level, GameDifficulty difficulty, int enemyVariety, 
			int crystalCount, out int waveThreat, out int obeliskHealth, out int obeliskExperience) {
		var enemyDiversityThreatMultiplier = 1.0f;
		switch(enemyVariety) {
			case 1: enemyDiversityThreatMultiplier = 1.35f; break;
			case 2: enemyDiversityThreatMultiplier = 1.2f; break;
			case 3: enemyDiversityThreatMultiplier = 1f; break;
			case 4: enemyDiversityThreatMultiplier = 0.9f; break;
			default: break;
		}
		
		switch (difficulty) {
			default:
				waveThreat = 80 + (48 * level);
				break;
			
			case GameDifficulty.Easy:
				waveThreat = 64 + (38 * level);
				break;

			case GameDifficulty.Endless:
			case GameDifficulty.DailyChallenge:
				waveThreat = 80 + (48 * level);
				break;
		}
		
		var totalHealth = 500 + (level * 175);
		// Integer division, so crystalCount must be positive. Remainders are dropped, so the
		// per-crystal values can add up to less than the total.
		obeliskHealth = totalHealth / crystalCount;
		
		var totalExp = 250 + (level * 175);
		obeliskExperience = totalExp / crystalCount;
		
		waveThreat = (int)(waveThreat * enemyDiversityThreatMultiplier);
	}

	/// <summary>
	/// Works like GetWaveDetails, and also sizes the item hunt. Item count grows with level and
	/// room size, and a fixed experience total is shared among the items.
	/// </summary>
	public static void GetScavengeFightDetails(int level, GameDifficulty difficulty, int enemyVariety, RoomTypes roomType,
			out int waveThreat, out int itemCount, out int itemSimultaneous, out int itemExperience) {
		
		var lengthThreatMultiplier = 0.8f;
		var itemCountMultiplier = 0.8f;
		var itemExperienceDiffMultiplier = 1.25f;
		// Small and unlisted rooms keep the 0.8/0.8/1.25 defaults and set itemSimultaneous here,
		// because every path must assign the out value.
		switch(roomType) {
			default: 
				itemSimultaneous = 3;
				break;
			case RoomTypes.Medium: lengthThreatMultiplier = 1.15f;
				itemCountMultiplier = 1f;
				itemExperienceDiffMultiplier = 1f;
				itemSimultaneous = 5;
				break;
			case RoomTypes.Big: lengthThreatMultiplier = 1.6f;
				itemCountMultiplier = 1.4f;
				itemExperienceDiffMultiplier = 0.8f;
				itemSimultaneous = 7;
				break;
		}
		
		var enemyDiversityThreatMultiplier = 1.0f;
		switch(enemyVariety) {
			case 1: enemyDiversityThreatMultiplier = 1.35f; break;
			case 2: enemyDiversityThreatMultiplier = 1.2f; break;
			case 3: enemyDiversityThreatMultiplier = 1f; break;
			case 4: enemyDiversityThreatMultiplier = 0.9f; break;
			default: break;
		}
		
		switch (difficulty) {
			default:
				waveThreat = 80 + (48 * level);
				itemCount = 10 + (3 * level);
				break;

			case GameDifficulty.Easy:
				waveThreat = 64 + (38 * level);
				itemCount = 8 + (2 * level);
				break;

			case GameDifficulty.Endless:
			case GameDifficulty.DailyChallenge:
				waveThreat = 80 + (48 * level);
				itemCount = 10 + (2 * level);
				break;
		}
		
		var totalExperience = Mathf.RoundToInt((250 + level * 175) * itemExperienceDiffMultiplier);
		itemCount = Mathf.RoundToInt(itemCount * itemCountMultiplier);
		// The total is divided by the rescaled item count, so the two rounded steps above must
		// stay in this order. Level 0, Big room: total = round(250 * 0.8) = 200, items = round(10
		// * 1.4) = 14, 200 / 14 = 14 per item through integer division. An item count that rounds to
		// 0 would divide by zero.
		itemExperience = Mathf.RoundToInt(totalExperience / itemCount);
		
		// Level 0, Normal, Big room, variety 1: 80 * 1.6 * 1.35 = 172.8, truncated to 172.
		waveThreat = (int)(waveThreat * lengthThreatMultiplier * enemyDiversityThreatMultiplier);
	}
	#endregion
	
	/// <summary>
	/// Makes a single lead estimate. The travel time is taken from the current distance, not solved
	/// for the meeting point, and capped at maxTime. Distance 10 at speed 20 takes 0.5 s, so a
	/// target moving at (4, 0) is led by (2, 0). Unity's == treats nearly equal vectors as equal,
	/// and both degenerate cases return the origin.
	/// </summary>
	public static Vector2 InterceptPoint(Vector2 targetPosition, Vector2 targetSpeed, Vector2 turretPosition, float projectileSpeed, float maxTime) {
		if (targetPosition == turretPosition) {
			return Vector2.zero;
		}
		if (projectileSpeed == 0) {
			return Vector2.zero;
		}
		Vector2 displacementVector = targetPosition - turretPosition;
		float projectileDistance = displacementVector.magnitude;

		//Calculate time to intercept target
		float projectileTime = projectileDistance / projectileSpeed;
		
		//Intercept position is the target position plus the distance the target travels in that time (capped by maxTime)
		Vector2 intersectPosition = targetPosition + targetSpeed * Mathf.Min(maxTime, projectileTime);
		return intersectPosition;
	}

	/// <summary>
	/// Same lead estimate as InterceptPoint, but it works on 3D positions and returns a unit aim
	/// direction rather than a point. Coincident positions or a zero projectile speed give
	/// Vector3.zero.
	/// </summary>
	public static Vector3 InterceptDirection(Vector3 targetPosition, Vector2 targetSpeed, Vector3 turretPosition, float projectileSpeed, float maxTime) {
		if (targetPosition == turretPosition) {
			return Vector3.zero;
		}
		if (projectileSpeed == 0) {
			return Vector3.zero;
		}
		var displacementVector = targetPosition - turretPosition;
		float projectileDistance = displacementVector.magnitude;
		
		//Calculate time to intercept target
		float projectileTime = projectileDistance / projectileSpeed;
		// The 2D speed is a ground-plane velocity. Its x maps to world x and its y to world z, so
		// the target's vertical motion is never led.
		var targetSpeedTime = targetSpeed * Mathf.Min(maxTime, projectileTime);
		
		//Intercept position is the target position plus the distance the target travels in that time (capped by maxTime)
		var intersectPosition = targetPosition + new Vector3(targetSpeedTime.x, 0, targetSpeedTime.y);
		// The direction still includes any height difference between turret and target. Only the
		// lead itself is horizontal.
		var aimDirection = intersectPosition - turretPosition;
		aimDirection.Normalize();
		return aimDirection;
	}
	
	/// <summary>
	/// A per-enemy random weight in the range 0.5 to 1.5, drawn from the caller's FastRandom.
	/// </summary>
	public static float GetWaveEnemyRandomWeight(FastRandom random) {
		return random.NextFloat(0.5f, 1.5f);
	}
	#region Pickups
	/// <summary>
	/// Draws from GameMath.Random instead of a FastRandom argument, giving Good 50, Mixed 25 and
	/// Bad 25 of 100 rolls.
	/// </summary>
	public static ShrineEffectCategories GetRandomShrineType () {
		var rand = Lorrevia.Utils.GameMath.Random.Next(100);
		if(rand < 50) return ShrineEffectCategories.Good;
		if(rand < 75) return ShrineEffectCategories.Mixed;
		return ShrineEffectCategories.Bad;
	}

	/// <summary>
	/// Scratch list shared by GetRandomDropType, GetRandomAmmoDropType and GetRandomWeaponCategory.
	/// Each clears it before filling it, so no entries carry over between calls.
	/// </summary>
	static List<KeyValuePair<float, PickupTypes>> tempDropTypeList = new List<KeyValuePair<float, PickupTypes>>(3); 
	/// <summary>
	/// Picks in two stages. The first chooses between score, health and mana. If mana wins, a
	/// second weighted pick chooses the mana type, favouring types the player has a weapon for.
	/// With a factor of 1.5 and dropScore set, the weights are score 20, health (int)(20 * 1.5) =
	/// 30 and mana 60.
	/// </summary>
	public static PickupTypes GetRandomDropType (bool hasMana1Weapon, bool hasMana2Weapon, bool hasMana3Weapon, float healthDropRateFactor, bool dropScore) {
		var healthDropRate = 20;
		var manaDropRate = 80 - healthDropRate;
		healthDropRate = (int)(ThreatPointsPerDrop * healthDropRateFactor);
		
		tempDropTypeList.Clear();
		if(dropScore) {
			tempDropTypeList.Add(new KeyValuePair<float, PickupTypes>(ThreatPointsPerDrop, PickupTypes.Score));
		}
		tempDropTypeList.Add(new KeyValuePair<float, PickupTypes>(healthDropRate, PickupTypes.Health));
		tempDropTypeList.Add(new KeyValuePair<float, PickupTypes>(manaDropRate, PickupTypes.Mana1));
		
		// The float in each pair is the weight handed to GameMath.RandomSelect. PickupTypes.Mana1
		// here stands for mana in general until the second stage.
		var pickupType = GameMath.RandomSelect<PickupTypes>(tempDropTypeList);
		
		if(pickupType != PickupTypes.Mana1) return pickupType;
		
		// An owned weapon type weighs 2.5 and an unowned one 1. Owning only the second weapon
		// gives 1, 2.5 and 1.
		tempDropTypeList.Clear();
		tempDropTypeList.Add(new KeyValuePair<float, PickupTypes>(hasMana1Weapon ? 2.5f : 1f, PickupTypes.Mana1));
		tempDropTypeList.Add(new KeyValuePair<float, PickupTypes>(hasMana2Weapon ? 2.5f : 1f, PickupTypes.Mana2));
		tempDropTypeList.Add(new KeyValuePair<float, PickupTypes>(hasMana3Weapon ? 2.5f : 1f, PickupTypes.Mana3));
		return GameMath.RandomSelect<PickupTypes>(tempDropTypeList);
	}

	/// <summary>
	/// Weights 4 for mana types with an owned weapon and 1 otherwise, so owning one of the three
	/// gives it 4 of 6.
	/// </summary>
	public static PickupTypes GetRandomAmmoDropType (bool hasMana1Weapon, bool hasMana2Weapon, bool hasMana3Weapon) {
		tempDropTypeList.Clear();
		tempDropTypeList.Add(new KeyValuePair<float, PickupTypes>(hasMana1Weapon ? 4 : 1, PickupTypes.Mana1));
		tempDropTypeList.Add(new KeyValuePair<float, PickupTypes>(hasMana2Weapon ? 4 : 1, PickupTypes.Mana2));
		tempDropTypeList.Add(new KeyValuePair<float, PickupTypes>(hasMana3Weapon ? 4 : 1, PickupTypes.Mana3));
		return GameMath.RandomSelect<PickupTypes>(tempDropTypeList);
	}

	/// <summary>
	/// Integer division adds one health drop for every two levels: level 5 gives 3 + 2 = 5.
	/// </summary>
	public static int BossDropHealthCount(int currentLevel) {
		return 3 + (currentLevel / 2);
	}

	/// <summary>
	/// Divides the boss's threat into drop steps and counts how many steps the lost health has
	/// passed. Threat 200 gives 4 steps, so percentPerDrop is 1/5 = 0.2. At 40% health, 0.6 / 0.2 =
	/// 3, so the result is 2. At full health the result is -1.
	/// </summary>
	public static int BossDropAmmoCount(float healthPercent, int threat) {
		var bossCount = Mathf.RoundToInt(threat / BossThreatPointsPerDrop);
		var percentPerDrop = 1f / (bossCount + 1);
		return Mathf.RoundToInt((1f - healthPercent) / percentPerDrop) - 1;
	}
	
	/// <summary>
	/// Same calculation as BossDropAmmoCount, with 40 threat points per step instead of 50.
	/// </summary>
	public static int ObeliskDropAmmoCount(float healthPercent, int totalObeliskThreat) {
		var bossCount = Mathf.RoundToInt(totalObeliskThreat / ObeliskThreatPointsPerDrop);
		var percentPerDrop = 1f / (bossCount + 1);
		return Mathf.RoundToInt((1f - healthPercent) / percentPerDrop) - 1;
	}
	
	/// <summary>
	/// Twenty experience times (5 + 2 per level), so level 2 gives 20 * 9 = 180.
	/// </summary>
	public static int LoreExperience(int currentLevel) {
		return GameGlobals.TreasureDropExperience * (5 + currentLevel * 2);
	}
	
	/// <summary>
	/// The roll splits evenly into score, experience, ammo and health, 25 each. Amounts grow with
	/// level and are larger outside a fight: level 2 score is 5 in a fight and 9 outside one.
	/// </summary>
	public static PickupTypes GetRandomTreasureDropType(int currentLevel, bool fight,
					bool hasMana1Weapon, bool hasMana2Weapon, bool hasMana3Weapon, FastRandom random, out int amount) {			
		var rand = random.Next(100);
	
		if(rand < 25) {
			if(fight) amount = 3 + currentLevel;
			else amount = 5 + currentLevel * 2;
			return PickupTypes.Score;
		} else if(rand < 50) {
			if(fight) amount = 3 + currentLevel;
			else amount = 5 + currentLevel * 2;
			return PickupTypes.Experience;
		} else if(rand < 75) {
			if(fight) amount = 1 + currentLevel;
			else amount = 3 + currentLevel;
			// The ammo type is chosen by GetRandomAmmoDropType through GameMath.RandomSelect, not
			// by the random argument, which only sets the band.
			return GetRandomAmmoDropType(hasMana1Weapon, hasMana2Weapon, hasMana3Weapon);
		} else {
			if(fight) amount = 2 + currentLevel / 2;
			else amount = 4 + currentLevel;
			return PickupTypes.Health;
		}
	}
	
	/// <summary>
	/// Unlike the drop pickers, this one favours weapon types the player lacks, with weight 2
	/// against 1 for owned ones. It draws from the caller's FastRandom, then maps the chosen mana
	/// pickup to its weapon category.
	/// </summary>
	public static WeaponCategories GetRandomWeaponCategory(bool hasMana1Weapon, bool hasMana2Weapon, bool hasMana3Weapon, FastRandom random) {
		tempDropTypeList.Clear();
		tempDropTypeList.Add(new KeyValuePair<float, PickupTypes>(hasMana1Weapon ? 1 : 2, PickupTypes.Mana1));
		tempDropTypeList.Add(new KeyValuePair<float, PickupTypes>(hasMana2Weapon ? 1 : 2, PickupTypes.Mana2));
		tempDropTypeList.Add(new KeyValuePair<float, PickupTypes>(hasMana3Weapon ? 1 : 2, PickupTypes.Mana3));
		var val = random.RandomSelect<PickupTypes>(tempDropTypeList);
		switch(val) {
			default:
			case PickupTypes.Mana1: return WeaponCategories.Mana1 ;
			case PickupTypes.Mana2: return WeaponCategories.Mana2 ;
			case PickupTypes.Mana3: return WeaponCategories.Mana3 ;
		}
	}
	
	/// <summary>
	/// Health gives 20 on Easy and 10 elsewhere. Mana gives 30 on Easy and 20 elsewhere. Score
	/// gives 1000, and any other pickup type gives 10.
	/// </summary>
	public static int GetPickupAmount(PickupTypes type, GameDifficulty difficulty) {
		switch (type) {
			case PickupTypes.Health:
				switch(difficulty) {
					case GameDifficulty.Easy: return 20;
					default: return 10;
				}
			case PickupTypes.Mana1:
			case PickupTypes.Mana2:
			case PickupTypes.Mana3:
				switch(difficulty) {
					case GameDifficulty.Easy: return 30;
					default: return 20;
				}
			case PickupTypes.Score:
				return 1000;
		}
		
		return 10;
	}

	#endregion

	#region Colors
	/// <summary>
	/// The colored tints use an alpha of only 0.05, while Invisible has an alpha of 0. Unlisted
	/// types get black.
	/// </summary>
	public static Color GetChampionTint(EnemyChampionTypes type) {
		switch (type) {
			case EnemyChampionTypes.Fast: return new Color(0, 1f, 0f, 0.05f);
			case EnemyChampionTypes.Strong: return new Color(1f, 0, 0f, 0.05f);
			case EnemyChampionTypes.Tough: return new Color(0, 0, 1f, 0.05f);
			case EnemyChampionTypes.Invisible: return new Color(.3f, .25f, .3f, 0.0f);
			default: return Color.black;
		}
	}

	/// <summary>
	/// Categories other than the three mana types get (0.7, 0, 1).
	/// </summary>
	public static Color GetManaTint(WeaponCategories cat) {
		switch (cat) {
			case WeaponCategories.Mana1: return Color.cyan;
			case WeaponCategories.Mana2: return Color.green;
			case WeaponCategories.Mana3: return new Color(1f, .25f, 0f);
			default: return new Color(0.7f, 0f, 1f);
		}
	}
	
	#endregion

	/// <summary>
	/// Lifetimes shrink with difficulty. Score pickups last 15, 10 or 5 on Easy, default and Hard.
	/// Scavenge items and experience pickups last longer.
	/// </summary>
	public static float PickupLifeTime(PickupTypes pickupType, GameDifficulty difficulty) {
		switch (pickupType) {
			case PickupTypes.Score:
				switch(difficulty) {
					case GameDifficulty.Easy: return 15f;
					case GameDifficulty.Endless:
					case GameDifficulty.DailyChallenge:
					default: return 10f;
					case GameDifficulty.Hard: return 5f;
				}
			case PickupTypes.ScavengeItem:
				switch(difficulty) {
					case GameDifficulty.Easy: return 35f;
					case GameDifficulty.Endless:
					case GameDifficulty.DailyChallenge:
					default: return 25f;
					case GameDifficulty.Hard: return 15f;
				}
			case PickupTypes.Experience:
				switch(difficulty) {
					case GameDifficulty.Easy: return 40f;
					case GameDifficulty.Endless:
					case GameDifficulty.DailyChallenge:
					default: return 25f;
					case GameDifficulty.Hard: return 15f;
				}
		}
		
		// Any pickup type not listed above gets 30 on Easy, 10 on Hard and 20 otherwise.
		switch(difficulty) {
			case GameDifficulty.Easy: return 30f; 
			case GameDifficulty.Endless: 
			case GameDifficulty.DailyChallenge: 
			default: return 20f; 
			case GameDifficulty.Hard: return 10f;
		}
	}

	/// <summary>
	/// Gives the range of obelisk rooms for a level. Level 0 has none on every difficulty.
	/// </summary>
	public static void GetObeliskRoomCount(int levelIndex, GameDifficulty difficulty, out int min, out int max) {
		if(levelIndex == 0) {
			min = max = 0;
		} else if(difficulty != GameDifficulty.Endless && difficulty != GameDifficulty.DailyChallenge) {
			// Both bounds rise every two levels and max is capped at 2. Level 1 gives 0–1, level 3
			// gives 1–2 and level 4 gives 1–2.
			min = Math.Max(0, (levelIndex + 1) / 2 - 1);
			max = Math.Min(2, 1 + (levelIndex / 2));
		} else {
			// Endless and DailyChallenge allow at most one obelisk room on any positive level.
			if(levelIndex > 0) {
				min = 0;
				max = 1;
			} else {
				min = 0;
				max = 0;
			}
		}
	}

	public static readonly DateTime DailyChallengeStartDate = new DateTime(2000, 1, 1).Date;
	public static readonly DateTime LeaderboardDailyChallengeStartDate = new DateTime(2015, 7, 1).Date;
	
	/// <summary>
	/// Seeds a FastRandom with the whole number of days between the start date and currentDate. Any
	/// time of day within the same date gives the same seed, and each later day gives a new one.
	/// The Randomize(20) call on the new generator is part of that setup.
	/// </summary>
	public static FastRandom InitializeDailyChallenge(DateTime currentDate) {
		var startDate = GameGlobals.DailyChallengeStartDate;
		var daysSinceStart = (currentDate - startDate).Days;
		var dcRandom = new Lorrevia.Utils.FastRandom(daysSinceStart);
		dcRandom.Randomize(20);
		return dcRandom;
	}
}
