/*
 * Builds a two- or three-line label text from a challenge date, a character class and an optional
 * rank. Each setter stores its values and rebuilds the whole text, so Awake must fetch the label
 * first, and SetChallengeData must run before SetCurrentRank because the text reads
 * characterClass.Id.
 */
using UnityEngine;
using System;
using System.Text;
using Logic.CharacterClasses;
using Lorrevia.Utils;

[RequireComponent(typeof(UILabel))]
public class DailyChallengeLabel : MonoBehaviour {
	private UILabel label;
	private DateTime date;
	private CharacterClass characterClass;
	private bool hasCurrentRank;
	private int currentRank;
	private int currentTotalEntries;

	void Awake() {
		label = GetComponent<UILabel>();
	}

	public void SetChallengeData(DateTime date, CharacterClass characterClass) {
		this.date = date;
		this.characterClass = characterClass;

		UpdateText();
	}

	public void SetCurrentRank(int currentRank, int totalEntries) {
		// A negative rank hides the result line; the old rank and total stay stored but are not
		// shown.
		hasCurrentRank = currentRank >= 0;

		if (hasCurrentRank) {
			this.currentRank = currentRank;
			this.currentTotalEntries = totalEntries;
		}

		UpdateText();
	}

	void UpdateText() {
		var sb = new StringBuilder();

		sb.Append(Localization.Get("TodaysChallenge"));
		sb.AppendLine(":");

		sb.Append("[ffff60]");
		sb.Append(GameMath.DateToString(date));
		sb.Append("[-] - ");
		// The class is looked up under two keys, its Id with "Name" appended and its plain Id.
		sb.Append(Localization.Get(characterClass.Id + "Name"));
		sb.Append(" (");
		sb.Append(Localization.Get(characterClass.Id));
		sb.AppendLine(")");

		if (hasCurrentRank) {
			sb.Append(Localization.Get("TodaysResult"));
			sb.Append(": [ffff60]");
			// The rank is zero-based, so a stored 0 with 50 entries shows as "1/50".
			sb.AppendNumber(currentRank+1);
			sb.Append("/");
			sb.AppendNumber(currentTotalEntries);
			sb.Append("[-]");
		}

		label.text = sb.ToString();
	}
}
