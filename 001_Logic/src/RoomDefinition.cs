/*
 * Asset describing one room layout, filled from a RoomDefinitionScript: grid size, level range,
 * type, theme, which game modes may show it, boss ids and the doors on its border. Doors are found
 * by scanning the script's Doors child for objects whose names end in a code built from cell
 * position and direction. GetDoor later matches those records by cell and direction. The
 * three-argument constructor runs the two-argument one first and then replaces the script's room
 * type with the one given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Lorrevia.Utils;

[Serializable]
public class RoomDefinition : ScriptableObject
{
	public RoomDefinition(RoomDefinitionScript rds, RoomTypes roomType, string resourcePath) : this(rds, resourcePath)
	{
		this.roomType = roomType;
	}

	[SerializeField]
	private string id;
	[SerializeField]
	private string resourcePath;
	[SerializeField]
	private int sizeX;
	[SerializeField]
	private int sizeY;
	[SerializeField]
	private int minLevel;
	[SerializeField]
	private int maxLevel;
	[SerializeField]
	private RoomTypes roomType;
	[SerializeField]
	private RoomThemes roomTheme;

	/// <summary>
	/// These defaults of true apply until the constructor copies the script's own flags.
	/// </summary>
	[SerializeField]
	private bool showInStandardMode = true;
	[SerializeField]
	private bool showInHardMode = true;
	[SerializeField]
	private bool showInEndlessMode = true;

	[SerializeField]
	private List<DoorDefinition> doors = new List<DoorDefinition>();
	[SerializeField]
	private List<string> bosses = new List<string>();

	public RoomDefinition(RoomDefinitionScript rds, string resourcePath)
	{
		this.resourcePath = resourcePath;

		sizeX = rds.RoomSizeI.x;
		sizeY = rds.RoomSizeI.y;
		id = rds.name;
		roomType = rds.RoomType;
		roomTheme = rds.RoomTheme;
		minLevel = rds.MinLevel;
		maxLevel = rds.MaxLevel;
		showInEndlessMode = rds.ShowInEndlessMode;
		showInHardMode = rds.ShowInHardMode;
		showInStandardMode = rds.ShowInStandardMode;

		// The prefab needs a Doors child whenever the size is nonzero. Without it doorsNode is
		// null, and GetChildDoor throws when it reads childCount.
		var doorsNode = rds.gameObject.transform.FindChild("Doors");

		// Only border cells are checked. Each column gets an Up check in the top row (y = sizeY -
		// 1, code 1) and a Down check in the bottom row (y = 0, code 3). In a 2 by 1 room both
		// checks land on cells (0,0) and (1,0).
		for(int x = 0; x < sizeX; x++)
		{
			Int2 doorPos = new Int2(x, sizeY - 1);

			string roomPosId = GetDoorName(doorPos, 1);
			if(GetChildDoor(doorsNode, roomPosId) != null)
				doors.Add(new DoorDefinition(doorPos, GameMath.Direction.Up));
			
			doorPos = new Int2(x, 0);

			roomPosId = GetDoorName(doorPos, 3);
			if(GetChildDoor(doorsNode, roomPosId) != null)
				doors.Add(new DoorDefinition(doorPos, GameMath.Direction.Down));
		}

		// Each row gets a Left check in column 0 (code 2) and a Right check in column sizeX - 1
		// (code 0). A 2 by 1 room therefore has six candidate doors in all.
		for(int y = 0; y < sizeY; y++)
		{
			Int2 doorPos = new Int2(0, y);

			string roomPosId = GetDoorName(doorPos, 2);
			if(GetChildDoor(doorsNode, roomPosId) != null)
				doors.Add(new DoorDefinition(doorPos, GameMath.Direction.Left));
			
			doorPos = new Int2(sizeX - 1, y);

			roomPosId = GetDoorName(doorPos, 0);
			if(GetChildDoor(doorsNode, roomPosId) != null)
				doors.Add(new DoorDefinition(doorPos, GameMath.Direction.Right));
		}

		// Only the boss ids are kept, not the boss objects.
		foreach(var b in rds.Bosses)
		{
			bosses.Add(b.Id);
		}
	}

	public string Id
	{
		get
		{
			return id;
		}
	}

	public string ResourcePath
	{
		get
		{
			return resourcePath;
		}
	}

	public Int2 Size
	{
		get
		{
			return new Int2(sizeX, sizeY);
		}
	}

	public int MinLevel
	{
		get
		{
			return minLevel;
		}
	}

	public int MaxLevel
	{
		get
		{
			return maxLevel;
		}
	}

	public bool ShowInStandardMode
	{
		get
		{
			return showInStandardMode;
		}
	}
	public bool ShowInHardMode
	{
		get
		{
			return showInHardMode;
		}
	}
	public bool ShowInEndlessMode
	{
		get
		{
			return showInEndlessMode;
		}
	}

	public RoomTypes RoomType
	{
		get
		{
			return roomType;
		}
	}

	public RoomThemes RoomTheme
	{
		get
		{
			return roomTheme;
		}
	}

	/// <summary>
	/// Small, Medium and Big count as standard, and every other room type does not.
	/// </summary>
	public bool IsStandard
	{
		get
		{
			return roomType == RoomTypes.Small || roomType == RoomTypes.Medium || roomType == RoomTypes.Big;
		}
	}

	public List<DoorDefinition> Doors
	{
		get
		{
			return doors;
		}
	}

	public List<string> Bosses
	{
		get
		{
			return bosses;
		}
	}

	/// <summary>
	/// The code is the IntToString forms of x, y and direction joined with no separator.
	/// </summary>
	public static string GetDoorName(Int2 doorPos, int direction)
	{
		return GameMath.IntToString(doorPos.x) + GameMath.IntToString(doorPos.y) + GameMath.IntToString(direction);
	}

	/// <summary>
	/// Matches on the end of the child's name, so any prefix is allowed. The first matching child
	/// in order wins, and null means there is no such door.
	/// </summary>
	public static Transform GetChildDoor(Transform doorsNode, string endId)
	{
		for(int i = 0; i < doorsNode.childCount; i++)
		{
			var child = doorsNode.GetChild(i);
			var childName = child.gameObject.name;

			if(childName.Length >= endId.Length && childName.Substring(childName.Length - endId.Length) == endId)
			{
				return child;
			}
		}

		return null;
	}

	/// <summary>
	/// Linear scan. Direction is compared as the stored int, using the constructor's codes: 0
	/// Right, 1 Up, 2 Left and 3 Down.
	/// </summary>
	public DoorDefinition GetDoor(Int2 position, int direction)
	{
		foreach(var door in doors)
		{
			if(door.CellPosition == position && door.direction == direction)
			{
				return door;
			}
		}

		return null;
	}

	public override string ToString()
	{
		return id;
	}
}
