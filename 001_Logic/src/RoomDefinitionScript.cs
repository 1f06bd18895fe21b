/*
 * Inspector data describing a room: its type, theme, size, which modes and level range it may
 * appear in, whether it has obelisks, and its bosses.
 */
using System.Collections.Generic;
using Lorrevia.Utils;
using UnityEngine;


public class RoomDefinitionScript : MonoBehaviour
{
    public RoomTypes RoomType = RoomTypes.Small;


    public RoomThemes RoomTheme;


    public Vector2 RoomSize = Vector2.one;


    public bool ShowInStandardMode = true;


    public bool ShowInHardMode = true;


    public bool ShowInEndlessMode = true;


    public bool HasObelisks;


    [Range(0, 10)]
    public int MinLevel;


    [Range(0, 10)]
    public int MaxLevel = 10;


    public List<EnemyBehaviour> Bosses = new List<EnemyBehaviour>();


    /// <summary>
    /// Rounds each axis to the nearest integer; for example, (1.4, 2.6) gives (1, 3).
    /// </summary>
    public Int2 RoomSizeI => new Int2(Mathf.RoundToInt(RoomSize.x), Mathf.RoundToInt(RoomSize.y));
}
