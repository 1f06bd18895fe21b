/// <summary>
/// Input codes of the player's input group (PlayerMoveScript.InputGroup) read by the weapons.
/// </summary>
public static class InputButtons
{
	public const int Attack = 0;
	public const int AltAttack = 1;
}
