namespace Logic.Buffs
{
	/// <summary>
	/// The pass of BuffedFloat.UpdateFinalValue that applies a buff.
	/// </summary>
	public enum BuffTypes
	{
		Multiplicative,
		Additive,
		SetValue
	}
}
