/*
 * Static registry of RoomDefinition assets from the RoomDefinitions resource folder, loaded once
 * by the static constructor and grouped by room type. Queries narrow a type's list by theme and
 * then by game difficulty. Standard and hard modes check a mode flag plus the level range, while
 * Endless and DailyChallenge check only their flag. A non-null debugRoom of the requested type
 * replaces the result of both filtering queries.
 */
using System.Collections.Generic;
using UnityEngine;
using Lorrevia.Utils;

internal static class RoomDefinitionManager
{
	private const string ROOM_FOLDER = "RoomDefinitions/";

	private static Dictionary<RoomTypes, List<RoomDefinition>> layouts;
	/// <summary>
	/// Scratch list reused by GetLayout and cleared at the start of each call, so candidates from a
	/// previous call never carry over.
	/// </summary>
	private static List<RoomDefinition> tempList;
	static RoomDefinitionManager()
	{
		layouts = new Dictionary<RoomTypes, List<RoomDefinition>>();
		tempList = new List<RoomDefinition>();
		debugRoom = null;

		LoadRooms();
	}

	private static RoomDefinition debugRoom;

	/// <summary>
	/// Returns the registry's own list, so changing it changes what later queries see. Returns null
	/// when no room of that type was loaded.
	/// </summary>
	public static List<RoomDefinition> GetLayouts(RoomTypes roomType)
	{
		List<RoomDefinition> rooms;

		layouts.TryGetValue(roomType, out rooms);

		return rooms;
	}

	public static RoomDefinition GetRoom(RoomTypes roomType, RoomThemes roomTheme, string id)
	{
		List<RoomDefinition> rooms;

		if(!layouts.TryGetValue(roomType, out rooms))
			return null;

		foreach(var room in rooms)
		{
			if(room.RoomTheme != roomTheme)
				continue;

			if(room.Id == id)
				return room;
		}

		return null;
	}

	public static RoomDefinition GetLayout(RoomTypes roomType, RoomThemes roomTheme, GameDifficulty difficulty, int currentLevel, FastRandom random)
	{
		if(debugRoom != null && roomType == debugRoom.RoomType)
			return debugRoom;

		List<RoomDefinition> rooms;

		if(!layouts.TryGetValue(roomType, out rooms))
			return null;

		tempList.Clear();
		foreach(var room in rooms)
		{
			if(room.RoomTheme != roomTheme)
				continue;

			switch(difficulty)
			{
			case GameDifficulty.Easy:
			case GameDifficulty.Normal:
			// Easy, Normal and any difficulty without its own case all use the standard-mode flag
			// and the level range.
			default:
				if(!room.ShowInStandardMode)
					continue;
				if(GameMath.Between(room.MinLevel, room.MaxLevel, currentLevel))
					tempList.Add(room);
				break;

			case GameDifficulty.Hard:
				if(!room.ShowInHardMode)
					continue;
				if(GameMath.Between(room.MinLevel, room.MaxLevel, currentLevel))
					tempList.Add(room);
				break;

			// These modes skip the level range entirely, so any room of the right theme with the
			// flag set qualifies.
			case GameDifficulty.Endless:
			case GameDifficulty.DailyChallenge:
				if(!room.ShowInEndlessMode)
					continue;
				tempList.Add(room);
				break;
			}
		}

		// One room is drawn from the filtered candidates with the caller's FastRandom.
		return random.PickOne(tempList);
	}

	/// <summary>
	/// Uses the same filter as GetLayout, but appends every match to result, which is not cleared
	/// first.
	/// </summary>
	public static void GetLayouts(RoomTypes roomType, int currentLevel, RoomThemes roomTheme, GameDifficulty difficulty, List<RoomDefinition> result)
	{
		if(debugRoom != null && roomType == debugRoom.RoomType)
		{
			result.Add(debugRoom);
			return;
		}

		List<RoomDefinition> rooms;

		if(!layouts.TryGetValue(roomType, out rooms))
			return;

		foreach(var room in rooms)
		{
			if(room.RoomTheme != roomTheme)
				continue;

			switch(difficulty)
			{
			case GameDifficulty.Easy:
			case GameDifficulty.Normal:
			default:
				if(!room.ShowInStandardMode)
					continue;
				if(GameMath.Between(room.MinLevel, room.MaxLevel, currentLevel))
					result.Add(room);
				break;

			case GameDifficulty.Hard:
				if(!room.ShowInHardMode)
					continue;
				if(GameMath.Between(room.MinLevel, room.MaxLevel, currentLevel))
					result.Add(room);
				break;

			case GameDifficulty.Endless:
			case GameDifficulty.DailyChallenge:
				if(!room.ShowInEndlessMode)
					continue;
				result.Add(room);
				break;
			}
		}
	}

	private static void LoadRooms()
	{
		foreach(var room in Resources.LoadAll<RoomDefinition>(ROOM_FOLDER))
		{
			List<RoomDefinition> typeList;

			if(!layouts.TryGetValue(room.RoomType, out typeList))
			{
				typeList = new List<RoomDefinition>();
				layouts.Add(room.RoomType, typeList);
			}

			typeList.Add(room);
		}

		// The loaded definitions stay referenced by the lists and so remain loaded. Only assets
		// with no remaining references are released.
		Resources.UnloadUnusedAssets();
	}
}
