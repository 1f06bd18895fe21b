/*
 * Two kinds of amulet: instant, or lasting for a time.
 */
namespace Logic.Amulets
{
	public enum AmuletTypes
	{
		Instant,
		Timed
	}
}
