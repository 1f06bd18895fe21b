/// <summary>
/// A state effect and the chance (0 to 1) that a hit applies it.
/// </summary>
public struct StateEffect
{
	public EnemyStateEffects Effect;
	public float Chance;

	public StateEffect(EnemyStateEffects effect, float chance)
	{
		Effect = effect;
		Chance = chance;
	}
}
