/*
 * Serializable door record that holds a grid cell as two separate ints and a direction as the
 * integer value of a GameMath.Direction.
 */
using System;
using UnityEngine;
using Lorrevia.Utils;

[Serializable]
public class DoorDefinition
{
	[SerializeField]
	private int cellPositionX;
	[SerializeField]
	private int cellPositionY;

	public int direction;

	public DoorDefinition(Int2 position, GameMath.Direction direction)
	{
		cellPositionX = position.x;
		cellPositionY = position.y;
		this.direction = (int)direction;
	}

	/// <summary>
	/// Builds a fresh Int2 from the two stored ints on each read.
	/// </summary>
	public Int2 CellPosition { get { return new Int2(cellPositionX, cellPositionY); } }
}
