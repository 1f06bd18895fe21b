/*
 * Two states of an amulet: charging, or in use.
 */
namespace Logic
{
	public enum AmuletStates
	{
		Charging,
		Using
	}
}
