/*
 * Base for shrine effects: each has an Id, category, passive flag, ApplyEffect(isLoading) and
 * availability, which is true by default.
 */
namespace Logic.Shrine
{
	public abstract class ShrineEffect
	{
		public abstract string Id { get; }

        public abstract ShrineEffectCategories ShrineCategory { get; }

        public abstract bool IsPassive { get; }

        public abstract void ApplyEffect(bool isLoading);

        public virtual bool IsAvailable { get { return true; } }
	}
}
