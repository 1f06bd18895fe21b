// Stand-in for the UI add-on: the draw call's clipping modes, as panels name them.
public static class UIDrawCall
{
	public enum Clipping
	{
		None,
		ConstrainButDontClip,
	}
}
