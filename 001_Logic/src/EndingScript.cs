/*
 * Picks one of three ending slides by comparing the standard rooms cleared with the room total of
 * levels 0 through the current one. Awake appends the chosen slide to Slides before the base Start
 * copies that list.
 */
using UnityEngine;

internal class EndingScript : IntroScript
{
	public IntroScript.SlideData GoodEnding;

	public IntroScript.SlideData MixedEnding;

	public IntroScript.SlideData BadEnding;

	protected override void Awake()
	{
		base.Awake();
		this.GoodEnding.Slide.SetActive(false);
		this.MixedEnding.Slide.SetActive(false);
		this.BadEnding.Slide.SetActive(false);
		int totalStandardRoomsCleared = StageScript.Instance.PlayerLogic.Scoring.TotalStandardRoomsCleared;
		int totalRooms = 0;
		for (int level = StageScript.Instance.CurrentLevel; level >= 0; level--)
		{
			totalRooms += GameGlobals.GetLevelRoomCount(level, StageScript.Instance.Difficulty);
		}
		Debug.Log(totalStandardRoomsCleared + " / " + totalRooms);
		// Clearing all rooms gives the good ending and at least 80% gives the mixed one: of 20
		// rooms, 16 is mixed and 15 is bad.
		if (totalStandardRoomsCleared >= totalRooms)
		{
			this.Slides.Add(this.GoodEnding);
		}
		else if (totalStandardRoomsCleared >= totalRooms * 0.8f)
		{
			this.Slides.Add(this.MixedEnding);
		}
		else
		{
			this.Slides.Add(this.BadEnding);
		}
	}
}
