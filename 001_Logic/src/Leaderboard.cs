/*
 * Pages through a platform leaderboard for a menu. A Load or Update call picks a leaderboard name
 * and requests the board. The board callback then requests one page of entries, and the entry
 * callback copies them into ScoreList and raises OnDataUpdated. Each request carries an
 * incremented counter as its parameter, and any callback whose counter is not the latest is
 * dropped, so only the newest board and page requests change state. Navigation methods move
 * baseIndex and request a page from the board already held, and they return without effect until a
 * board has arrived.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Logic.CharacterClasses;
using Logic.Mode;
using Lorrevia.Game;
using Lorrevia.Game.Scores;
using Lorrevia.GameUtils.Mode;
using Lorrevia.Utils;
using UnityEngine;

internal class Leaderboard
{
	/// <summary>
	/// Raised after every accepted page result, including the empty page delivered when no board is
	/// held; handlers read ScoreList, BaseIndex and the error properties.
	/// </summary>
	public event Action<Leaderboard> OnDataUpdated;
	
	/// <summary>
	/// Sets the page size and loads the Normal board for the class that CharacterClassManager
	/// returns for 0.
	/// </summary>
	public void UpdateLeaderboard(int scoresPerPage) {
		this.scoresPerPage = scoresPerPage;
		leaderboard = null;
		scoreList.Clear();
		leaderboardName = LeaderboardHelper.LeaderboardName(CharacterClassManager.GetClass(0), GameDifficulty.Normal);
		RefreshLeaderboard();
	}
	
	/// <summary>
	/// Resets only the page size and contents; nothing is requested until
	/// LoadDailyChallengeLeaderboard supplies a date.
	/// </summary>
	public void InitDailyLeaderboard(int scoresPerPage) {
		this.scoresPerPage = scoresPerPage;
		leaderboard = null;
		scoreList.Clear();
	}
	
	public ScoreLocations Filter
	{
		get
		{
			return this.filter;
		}
		// Changing the filter requests the whole board again and returns to the top.
		set
		{
			this.filter = value;
			this.RefreshLeaderboard();
		}
	}
	
	/// <summary>
	/// Clearing the held board makes the navigation methods no-ops until the reply arrives, and the
	/// pre-incremented counter marks this as the newest request.
	/// </summary>
	private void RefreshLeaderboard() {
		baseIndex = 0;
		leaderboard = null;
		leaderboardError = LeaderboardRequestResult.Ok;
		Debug.Log("Refreshing " + leaderboardName);
		PlatformInterface.Instance.LeaderboardManager.RequestLeaderboard(GameManager.MainPlayerIndex.Value, leaderboardName, filter, ScorePeriod.AllTime, ++lastLeaderboardRequestIndex, OnLeaderboardReceived);
	}

	public void LoadDailyChallengeLeaderboard(DateTime date) {
		leaderboardName = LeaderboardHelper.DailyChallengeLeaderboardName(date);
		RefreshLeaderboard();
	}

	public void LoadClassLeaderboard(CharacterClass cClass, GameDifficulty difficulty) {
		leaderboardName = LeaderboardHelper.LeaderboardName(cClass, difficulty);
		RefreshLeaderboard();
	}
	
	private void OnLeaderboardReceived(ILeaderboard leaderboard, LeaderboardRequestResult result, object parameters) {

		// A late reply to an earlier board request, such as counter 3 arriving after request 4 was
		// sent, is ignored so that a quick filter or class change is not overwritten.
		int requestIndex = (int) parameters;
		if (this.lastLeaderboardRequestIndex != requestIndex) return;
		
		this.leaderboard = leaderboard;
		leaderboardError = result;

		if (result != LeaderboardRequestResult.Ok) Debug.Log("Leaderboard error: " + result);
		
		updateData();
	}

	public bool IsLeaderboardError {
		get {
			return (leaderboardError != LeaderboardRequestResult.Ok);
		}
	}
	
	public LeaderboardRequestResult LeaderboardError {
		get {
			return leaderboardError;
		}
	}
	
	/// <summary>
	/// Passes baseIndex and baseIndex + scoresPerPage as the range, e.g. 20 and 30 for the third
	/// page of 10.
	/// </summary>
	private void updateData() {
		if (leaderboard != null) {
			Debug.Log("Requesting scores" + this.baseIndex + " " + this.scoresPerPage);
			leaderboard.RequestScores(baseIndex, baseIndex + scoresPerPage, ++lastScoreRequestIndex, OnEntriesReceived);
		} else {
			
			// With no board, an Ok status is turned into ErrorUnknown and an empty list with count
			// -1 goes straight through OnEntriesReceived, so listeners still get an update.
			if (leaderboardError == LeaderboardRequestResult.Ok) {
				leaderboardError = LeaderboardRequestResult.ErrorUnknown;
			}
			
			Debug.Log("Leaderboard error: " + leaderboardError);
			OnEntriesReceived(null, leaderboardError, new List<ILeaderboardEntry>(), 0, -1, ++lastScoreRequestIndex);
		}

		firstScopeUpdate = false;
	}

	public List<ILeaderboardEntry> ScoreList {
		get {
			return scoreList;
		}
	}

	public int BaseIndex {
		get {
			return baseIndex;
		}
	}
	
	private void OnEntriesReceived(ILeaderboard leaderboard, LeaderboardRequestResult result, IEnumerable<ILeaderboardEntry> leaderboardEntries, int indexInList, int entryCount, object parameters) {

		Debug.Log("Entries received " + indexInList + " " + leaderboardEntries.Count());
		// Replies to a superseded page request, or for a board other than the current one, are
		// dropped.
		if (this.lastScoreRequestIndex != (int) parameters) return;
		if (leaderboard != this.leaderboard) return;

		// The provider's start index is adopted only when entries exist; e.g. a page around the
		// player that starts at 37 moves baseIndex to 37.
		if (entryCount > 0) {
			baseIndex = indexInList;
		}

		this.leaderboardError = result;
		// A negative count is treated as a failure even when the result says Ok.
		if (entryCount < 0 && this.leaderboardError == LeaderboardRequestResult.Ok) {
			leaderboardError = LeaderboardRequestResult.ErrorUnknown;
		}

		scoreList.Clear();
		foreach (ILeaderboardEntry entry in leaderboardEntries) {
			scoreList.Add(entry);
		}

		if (OnDataUpdated != null) OnDataUpdated(this);
	}

	public void Down() {
		if (leaderboard == null) return;

		// The window start stays between 0 and EntryCount - scoresPerPage, so the last page stays
		// full.
		baseIndex = GameMath.Clamp(0, leaderboard.EntryCount - scoresPerPage, baseIndex + 1);
		updateData();
	}
	
	public void Up() {
		if (leaderboard == null) return;

		baseIndex = GameMath.Clamp(0, leaderboard.EntryCount - scoresPerPage, baseIndex - 1);
		updateData();
	}

	public void PageUp() {
		if (leaderboard == null) return;

		baseIndex = GameMath.Clamp(0, leaderboard.EntryCount - scoresPerPage, baseIndex - scoresPerPage);
		updateData();
	}

	public void PageDown() {
		if (leaderboard == null) return;

		baseIndex = GameMath.Clamp(0, leaderboard.EntryCount - scoresPerPage, baseIndex + scoresPerPage);
		updateData();
	}

	public void GoToFirst() {
		if (leaderboard == null) return;

		baseIndex = 0;
		updateData();
	}

	public void GoToLast() {
		if (leaderboard == null) return;

		// Max keeps a board shorter than one page at 0; e.g. 25 entries with 10 per page starts
		// the last page at 15.
		baseIndex = Math.Max(0, leaderboard.EntryCount - scoresPerPage);
		updateData();
	}

	public void FindMe() {
		
		// Assigned to the field rather than the property, so no refresh runs; the filter applies
		// only to the next board request.
		filter = ScoreLocations.AllScores;
		
		if (leaderboard != null) {
			// Asks for (n-1)/2 entries before the player and n/2 after; e.g. 10 per page gives 4
			// and 5. Does nothing while no board is held.
			leaderboard.RequestScoresAroundPlayer(GameManager.MainPlayerIndex.Value, (scoresPerPage - 1) / 2, scoresPerPage / 2, ++lastScoreRequestIndex, OnEntriesReceived);
		}

	}
	
	private int scoresPerPage;
	
	private string leaderboardName;
	
	private ScoreLocations filter;
	
	private ILeaderboard leaderboard;
	
	private int lastLeaderboardRequestIndex;
	
	private int lastScoreRequestIndex;
		
	private bool firstScopeUpdate;
	
	/// <summary>
	/// Status of the latest board or page reply; Ok means no error.
	/// </summary>
	private LeaderboardRequestResult leaderboardError;

	private List<ILeaderboardEntry> scoreList = new List<ILeaderboardEntry>();
	
	private int baseIndex;
}
