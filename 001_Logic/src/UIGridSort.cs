using UnityEngine;

/// <summary>
/// Orders grid children by name, so numbered names ("01_Start", "Item 03") give the layout and
/// the key navigation order.
/// </summary>
public static class UIGridSort
{
	public static int CustomSort(Transform a, Transform b)
	{
		return string.CompareOrdinal(a.name, b.name);
	}
}
