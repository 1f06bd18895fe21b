/*
 * Loads every WeaponDefinition asset under the Resources weapon folder on first use of the class.
 * It indexes them by id and groups them by category. Callers fetch by name, list a category, or
 * draw a random unlocked weapon. One draw overload favours the least-spawned weapons and records
 * each pick in the caller's count dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Lorrevia.Utils;

public static class WeaponDefinitionManager
{
	private const string WEAPON_FOLDER = "WeaponDefinitions/";
	
	/// <summary>
	/// Categories without assets have no key, so lookups for them return null or add nothing.
	/// </summary>
	private static Dictionary<WeaponCategories, List<WeaponDefinition>> layouts = new Dictionary<WeaponCategories, List<WeaponDefinition>> ();
	static private Dictionary<string, WeaponDefinition> weapons = new Dictionary<string, WeaponDefinition>();
	/// <summary>
	/// Scratch list whose contents are replaced on each unweighted GetWeapon call.
	/// </summary>
	static private List<WeaponDefinition> tempList = new List<WeaponDefinition>();
	
	static WeaponDefinitionManager() 
	{
		LoadWeapons();
	}
	
	static public Dictionary<string, WeaponDefinition> Weapons
	{
		get { return WeaponDefinitionManager.weapons; }
	}
	
	/// <summary>
	/// Keeps unlocked weapons whose count equals the lowest, picks one and increments it. Example:
	/// A=2, B=1, C absent gives min 0, so C is picked and stored as 1.
	/// </summary>
	public static WeaponDefinition GetWeapon(WeaponCategories weaponCategory, UnlockManager unlockData, bool ignoreUnlockManager, Dictionary<WeaponDefinition, int> spawnedWeapons, FastRandom random) 
	{
		List<WeaponDefinition> defs;
		if (!layouts.TryGetValue(weaponCategory,out defs)) {
			return null;
		}
		List<WeaponDefinition> weighted = new List<WeaponDefinition>(defs.Count);
		int min = Int32.MaxValue;
		foreach (WeaponDefinition wepDef in defs)
		{
			if (ignoreUnlockManager || unlockData.IsUnlocked(wepDef.Id))
			{
				int times;
				// A missing entry leaves times at 0, so an unspawned weapon sets the minimum to
				// zero.
				spawnedWeapons.TryGetValue(wepDef, out times);
				min = Math.Min(times, min);
				weighted.Add(wepDef);
			}
		}
		// Iterating backwards keeps RemoveAt from shifting entries not yet visited.
		for (int i = weighted.Count - 1; i >= 0; i--)
		{
			WeaponDefinition def = weighted[i];
			int spawnedTimes;
			if (!spawnedWeapons.TryGetValue(def, out spawnedTimes))
			{
				continue;
			}
			else if (min < spawnedTimes)
			{
				weighted.RemoveAt(i);
			}
		}
		if (weighted.Count == 0)
		{
			return null;
		}
		var ret = random.PickOne(weighted);
		int spTimes = 0;
		if (!spawnedWeapons.TryGetValue(ret, out spTimes))
		{
			spawnedWeapons.Add(ret, 1);
		}
		else
		{
			spawnedWeapons[ret] = spTimes+1;
		}
		return ret;
	}
	
	public static WeaponDefinition GetWeapon( WeaponCategories weaponCategory, UnlockManager unlockData, bool ignoreUnlockManager ) 
	{
		List<WeaponDefinition> defs;
		if (!layouts.TryGetValue(weaponCategory,out defs)) {
			return null;
		}
		tempList.Clear();
		foreach( WeaponDefinition wepDef in defs ) 
		{
			if( ignoreUnlockManager || unlockData.IsUnlocked( wepDef.Id ) ) 
			{
				tempList.Add( wepDef );	
			}
		}
		return tempList.PickOne();	
	}
	
	public static WeaponDefinition GetWeapon( string name )
	{
		WeaponDefinition ret;
		Weapons.TryGetValue(name, out ret);
		return ret;
	}
	
	/// <summary>
	/// Appends without clearing result.
	/// </summary>
	public static void GetWeapons( WeaponCategories weaponCategory, List<WeaponDefinition> result )
	{
		List<WeaponDefinition> defs;
		if (!layouts.TryGetValue(weaponCategory,out defs)) {
			return;
		}
		foreach (WeaponDefinition wepDef in defs)
		{
			result.Add(wepDef);
		}
	}
	
	/// <summary>
	/// Do nothing call for initialization
	/// </summary>
	public static void DummyInit ()
	{}
	
	static void LoadWeapons ()
	{	
		WeaponDefinition[] allWeapons = Resources.LoadAll<WeaponDefinition>(WEAPON_FOLDER);
		foreach (WeaponDefinition def in allWeapons)
		{
			var type = def.WeaponCategory;
			List<WeaponDefinition> defsForType;
			if (!layouts.TryGetValue(type, out defsForType))
			{
				defsForType = new List<WeaponDefinition>();
				layouts.Add(type, defsForType);
			}
			// Ids must be unique; a repeated id makes Add throw during loading.
			weapons.Add(def.Id, def);
			defsForType.Add(def);
		}
	}
}
