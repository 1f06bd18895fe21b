// Stand-in for the UI add-on: sets its label to the localized text of a key (the label's own text when no key is set).
using System.Collections.Generic;
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	private static List<UILocalize> sEnabled = new List<UILocalize>();

	public string key;

	void OnEnable()
	{
		sEnabled.Add(this);
		Apply();
	}

	void OnDisable()
	{
		sEnabled.Remove(this);
	}

	internal static void ApplyAll()
	{
		foreach (UILocalize loc in sEnabled.ToArray())
		{
			loc.Apply();
		}
	}

	private void Apply()
	{
		UILabel label = GetComponent<UILabel>();
		if (label == null) return;
		if (string.IsNullOrEmpty(key)) key = label.text;
		label.text = Localization.Get(key);
	}
}
