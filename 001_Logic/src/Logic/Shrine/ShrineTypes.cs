/*
 * Three shrine kinds; mana is one kind here, with no index.
 */
namespace Logic.Shrine
{
	public enum ShrineTypes
	{
		Free,
		Health,
		Mana
	}
}
