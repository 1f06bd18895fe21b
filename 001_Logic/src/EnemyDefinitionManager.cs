/*
 * Static registry of every EnemyDefinition asset under the EnemyDefinitions resource folder. The
 * static constructor loads them once and keeps them both as a flat list and grouped by category.
 * Lookups pick by category, by id or at random. RandomEnemies spreads a count across weighted
 * categories and then draws level-eligible enemies for each one. An optional debug enemy, set
 * through SetDebugEnemy, can take precedence over the normal pools in every category query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Lorrevia.Utils;

internal static class EnemyDefinitionManager
{
	private const string ENEMIES_FOLDER = "EnemyDefinitions/";

	private static Dictionary<EnemyCategories, List<EnemyDefinition>> enemies;
	private static List<EnemyDefinition> enemyList;

	static EnemyDefinitionManager()
	{
		enemies = new Dictionary<EnemyCategories, List<EnemyDefinition>>();
		enemyList = new List<EnemyDefinition>();
		forceDebugEnemy = false;
		LoadEnemies();
	}

	public static List<EnemyDefinition> EnemyList
	{
		get
		{
			return enemyList;
		}
	}

	private static EnemyDefinition debugEnemy;
	public static EnemyDefinition DebugEnemy { get { return debugEnemy; } }
	private static bool forceDebugEnemy;
	/// <summary>
	/// Looks the enemy up by its Id. If no loaded definition matches, debugEnemy becomes null and
	/// the override is off.
	/// </summary>
	public static void SetDebugEnemy(EnemyBehaviour enemy, bool force)
	{
		debugEnemy = GetEnemy(enemy.Id);
		forceDebugEnemy = force;
	}

	/// <summary>
	/// Without force, the debug enemy serves only its own category. With force, it also serves
	/// every non-Boss category. A forced normal enemy therefore still leaves Boss queries alone,
	/// while a forced boss serves every category.
	/// </summary>
	static bool CanUseDebugEnemy(EnemyCategories category)
	{
		if(debugEnemy == null)
			return false;

		if(forceDebugEnemy)
		{
			if(category != EnemyCategories.Boss || category == debugEnemy.Category)
				return true;
		}

		if(category == debugEnemy.Category)
			return true;

		return false;
	}

	/// <summary>
	/// Appends to result without clearing it. When the debug enemy applies, it is the only entry
	/// added, and an unknown category adds nothing.
	/// </summary>
	public static void GetEnemies(EnemyCategories category, List<EnemyDefinition> result)
	{
		if(CanUseDebugEnemy(category))
		{
			result.Add(debugEnemy);
			return;
		}
		List<EnemyDefinition> data;
		if(!enemies.TryGetValue(category, out data))
			return;

		foreach(var enemy in data)
		{
			result.Add(enemy);
		}
	}

	/// <summary>
	/// Returns a random definition from the category's pool, or null when the category has no
	/// definitions.
	/// </summary>
	public static EnemyDefinition GetEnemy(EnemyCategories category)
	{
		if(CanUseDebugEnemy(category))
		{
			return debugEnemy;
		}

		List<EnemyDefinition> data;
		if(enemies.TryGetValue(category, out data))
		{
			return data.PickOne();
		}

		return null;
	}

	public static EnemyDefinition GetEnemy(string id)
	{
		foreach(var enemy in enemyList)
		{
			if(enemy.Id == id)
				return enemy;
		}

		return null;
	}

	public static EnemyDefinition RandomEnemy
	{
		get
		{
			return enemyList.PickOne();
		}
	}

	/// <summary>
	/// Calling any static member forces the static constructor to run, so this loads all
	/// definitions at a moment the caller chooses rather than on the first lookup.
	/// </summary>
	public static void DummyInit()
	{
	}

	/// <summary>
	/// Example: amount 4 with categories A and B. If the debug enemy fits A and is not forced, it
	/// is added first, and the remaining 3 draws are split between A and B by GameGlobals weight,
	/// for instance A 2 and B 1. If it is forced, the list holds only the debug enemy.
	/// </summary>
	public static List<EnemyDefinition> RandomEnemies(int amount, List<EnemyCategories> availableCategories, int currentLevel, GameDifficulty difficulty, FastRandom random)
	{
		List<EnemyDefinition> data = new List<EnemyDefinition>(amount);

		int[] categoryPicks = new int[availableCategories.Count];
		List<KeyValuePair<float, int>> randomSelect = new List<KeyValuePair<float, int>>();

		for(int i = 0; i < availableCategories.Count; i++)
		{
			categoryPicks[i] = 0;
			randomSelect.Add(new KeyValuePair<float, int>(GameGlobals.GetCategoryRandomWeight(availableCategories[i]), i));
		}

		if(debugEnemy != null)
		{
			for(int i = 0; i < availableCategories.Count; i++)
			{
				if(CanUseDebugEnemy(availableCategories[i]))
				{
					data.Add(debugEnemy);

					if(forceDebugEnemy)
						return data;

					amount--;
					break;
				}
			}
		}

		// Each draw returns an index into availableCategories, weighted by that category's random
		// weight.
		for(int i = 0; i < amount; i++)
		{
			categoryPicks[random.RandomSelect(randomSelect)]++;
		}

		List<EnemyDefinition> buffer = new List<EnemyDefinition>();

		for(int i = 0; i < availableCategories.Count; i++)
		{
			if(categoryPicks[i] == 0)
				continue;

			buffer.Clear();
			EnemyCategories cat = availableCategories[i];
			List<EnemyDefinition> pool;
			// A category with no loaded definitions gets no enemies for its picks.
			if(enemies.TryGetValue(cat, out pool))
			{
				foreach(var enemy in pool)
				{
					// Endless and DailyChallenge ignore MinLevel. The debug enemy is left out of
					// the pools so it cannot be picked a second time.
					if(enemy.MinLevel <= currentLevel || difficulty == GameDifficulty.Endless || difficulty == GameDifficulty.DailyChallenge)
					{
						if(debugEnemy == enemy)
							continue;
						buffer.Add(enemy);
					}
				}

				random.Pick(buffer, Math.Max(0, categoryPicks[i]), data);
			}
		}

		return data;
	}

	private static void LoadEnemies()
	{
		// A category's list is created the first time an enemy of that category is loaded.
		foreach(var enemy in Resources.LoadAll<EnemyDefinition>(ENEMIES_FOLDER))
		{
			EnemyCategories category = enemy.Category;

			List<EnemyDefinition> data;
			if(!enemies.TryGetValue(category, out data))
			{
				data = new List<EnemyDefinition>();
				enemies.Add(category, data);
			}

			enemyList.Add(enemy);
			data.Add(enemy);
		}
	}
}
