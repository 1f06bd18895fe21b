/// <summary>
/// Difficulty selector order: Easy, Normal, Hard, Endless are cast from the selector index.
/// </summary>
public enum GameDifficulty
{
	Easy,
	Normal,
	Hard,
	Endless,
	DailyChallenge
}

/// <summary>
/// Small, Medium and Big are 1, 2 and 3 (the generator casts i + 1); the value is saved as an int.
/// </summary>
public enum RoomTypes
{
	Start,
	Small,
	Medium,
	Big,
	Key,
	Treasure,
	Lore,
	Shrine,
	Hazard,
	Challenge,
	Obelisk,
	Exit,
	Secret
}

/// <summary>
/// The first four values are 0 to 3; endless levels cycle through them.
/// </summary>
public enum RoomThemes
{
	Temple,
	Quarry,
	Church,
	Castle
}

public enum WeaponCategories
{
	Free,
	Mana1,
	Mana2,
	Mana3
}

public enum PickupTypes
{
	Health,
	Mana1,
	Mana2,
	Mana3,
	Score,
	Experience,
	ScavengeItem
}

public enum EnemyCategories
{
	Ground,
	Fly,
	Boss,
	NoSpawn,
	Melee
}

public enum EnemyChampionTypes
{
	Fast,
	Strong,
	Tough,
	Invisible
}

public enum EnemyStateEffects
{
	None,
	Poison,
	Slowdown,
	Freeze
}

/// <summary>
/// Mana1 to Mana3 are contiguous; ShrineScript adds the mana index to Mana1.
/// </summary>
public enum ShrineActualTypes
{
	Free,
	Health,
	Mana1,
	Mana2,
	Mana3
}

public enum ShrineEffectCategories
{
	Good,
	Mixed,
	Bad
}

public enum PerkCategories
{
	Accumulative,
	OneShot,
	Reusable
}

public enum WeaponShootTypes
{
	Automatic,
	Semiautomatic
}

public enum Teams
{
	None,
	Player,
	Enemy
}

public enum PlayerIndex
{
	One,
	Two,
	Three,
	Four
}
