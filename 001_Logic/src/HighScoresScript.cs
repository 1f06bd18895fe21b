/*
 * Shows a paged leaderboard as a fixed grid of reusable rows. The rows are built once in Awake,
 * and each one is wrapped in an ItemData that fills its labels from a leaderboard entry. The
 * selectors (class, difficulty, day and filter) and the navigation input ask the shared
 * Leaderboard object to load or scroll. Its OnDataUpdated event then refills the rows and
 * re-selects a row. Moving the selection to a row opens a popup beside it with that entry's
 * detailed statistics. Awake must run before Start, which shows the loading state and asks for the
 * first data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Logic.CharacterClasses;
using Lorrevia;
using Lorrevia.Game;
using Lorrevia.Game.Scores;
using Lorrevia.GameUtils.Mode;
using Lorrevia.Input;
using Lorrevia.Utils;
using UnityEngine;
using Debug = UnityEngine.Debug;

    /// <summary>
    /// Choosing daily-challenge mode or class mode through IsDailyChallenge decides which selectors
    /// exist. Only those are built in Awake, so the Apply methods for the other mode return early.
    /// </summary>
    internal class HighScoresScript : MonoBehaviour
    {
        /// <summary>
        /// Binds one grid row's labels to a leaderboard entry and keeps that entry's extra
        /// statistics for the detail popup.
        /// </summary>
        private class ItemData
        {
            private UILabel positionLabel;
            private UILabel nameLabel;
            private UILabel floorLabel;
            private UILabel levelLabel;
            private UILabel scoreLabel;
            private GameObject gameObject;

            private CharacterClass cc;
            private int kills;
            private int roomsCleared;
            private int itemsPickedUp;
            private int time;
            private int damageInflicted;
            private int damageTaken;

            private ILeaderboardEntry leaderboardEntry;

            /// <summary>
            /// Expects child objects named Position, Name, Floor, Level and Score, each with a
            /// UILabel. When the platform has no score details, the floor and level labels are
            /// hidden by alpha rather than deactivated, so the row layout keeps its columns.
            /// </summary>
            public ItemData(Transform rowObject)
            {
                gameObject = rowObject.gameObject;
                positionLabel = rowObject.FindChild("Position").GetComponent<UILabel>();
                nameLabel = rowObject.FindChild("Name").GetComponent<UILabel>();
                floorLabel = rowObject.FindChild("Floor").GetComponent<UILabel>();
                levelLabel = rowObject.FindChild("Level").GetComponent<UILabel>();
                scoreLabel = rowObject.FindChild("Score").GetComponent<UILabel>();

                if (!PlatformInterface.Instance.LeaderboardManager.SupportsScoreDetails)
                {
                    floorLabel.alpha = levelLabel.alpha = 0f;
                }
            }

            public GameObject GameObject
            {
                get { return gameObject; }
            }

            public CharacterClass CharacterClass
            {
                get { return cc; }
            }

            public int Kills
            {
                get { return kills; }
            }

            public int RoomsCleared
            {
                get { return roomsCleared; }
            }

            public int ItemsPickedUp
            {
                get { return itemsPickedUp; }
            }

            public int Time
            {
                get { return time; }
            }

            public int DamageInflicted
            {
                get { return damageInflicted; }
            }

            public int DamageTaken
            {
                get { return damageTaken; }
            }

            /// <summary>
            /// Reads one slot of the entry's ExtraData by position and returns 0 when the list is
            /// null or too short. For example, with three values stored, index 7 yields 0, so older
            /// or shorter entries show zeros instead of throwing.
            /// </summary>
            private int GetEntryData(ILeaderboardEntry entry, int index)
            {
                if (entry.ExtraData == null)
                {
                    return 0;
                }

                return entry.ExtraData.Count <= index ? 0 : entry.ExtraData[index];
            }

            /// <summary>
            /// Uses activeInHierarchy, so a row also counts as disabled while the whole grid is
            /// deactivated during loading.
            /// </summary>
            public bool Enabled
            {
                get { return gameObject.activeInHierarchy; }
            }

            public ILeaderboardEntry LeaderboardEntry
            {
                get { return leaderboardEntry; }
            }

            public void SetData(ILeaderboardEntry entry)
            {
                leaderboardEntry = entry;
                gameObject.SetActive(true);

                // GlobalRank starts at zero, so a rank of 0 shows as "1".
                positionLabel.text = GameMath.IntToString(entry.GlobalRank + 1);
                nameLabel.text = entry.Gamertag;
                scoreLabel.text = GameMath.IntToString(entry.Score, "#,0");

                if (PlatformInterface.Instance.LeaderboardManager.SupportsScoreDetails)
                {
                    // A nonzero value in slot 6 replaces the floor number with the "{Check}" text.
                    // Otherwise slot 0 is shown as the floor.
                    bool makeUppercase = GetEntryData(entry, 6) != 0;
                    if (makeUppercase)
                    {
                        floorLabel.text = "{Check}";
                    }
                    else
                    {
                        floorLabel.text = GameMath.IntToString(GetEntryData(entry, 0), "#,0");
                    }

                    // cc is assigned only here. A row whose cc was never set keeps it null, and
                    // OnSelectionChange then shows no popup for that row.
                    cc = CharacterClassManager.GetClass(GetEntryData(entry, 3));
                    levelLabel.text = GameMath.IntToString(GetEntryData(entry, 1), "#,0");
                    kills = GetEntryData(entry, 2);
                    roomsCleared = GetEntryData(entry, 4);
                    itemsPickedUp = GetEntryData(entry, 5);
                    time = GetEntryData(entry, 7);
                    damageInflicted = GetEntryData(entry, 8);
                    damageTaken = GetEntryData(entry, 9);
                }
                else
                {
                    floorLabel.alpha = levelLabel.alpha = 0f;
                }

                // Highlights the row whose gamertag equals the main player's name in a gold tone,
                // and every other row in white. Both branches set all five labels so a reused row
                // loses any earlier highlight.
                if (entry.Gamertag == Player.GetPlayerName(GameManager.MainPlayerIndex.Value))
                {
                    positionLabel.color = nameLabel.color = floorLabel.color = scoreLabel.color = levelLabel.color = new Color(1f, 0.8f, 0.2f);
                }
                else
                {
                    positionLabel.color = nameLabel.color = floorLabel.color = scoreLabel.color = levelLabel.color = new Color(1f, 1f, 1f, 1f);
                }
            }

            /// <summary>
            /// Hides the row and drops its entry, so MenuInteract no longer opens a gamer card for
            /// it. The stored statistics stay, but a disabled row fails the Enabled check before
            /// any popup.
            /// </summary>
            public void Disable()
            {
                gameObject.SetActive(false);
                leaderboardEntry = null;
                positionLabel.text = string.Empty;
                nameLabel.text = string.Empty;
                floorLabel.text = string.Empty;
                levelLabel.text = string.Empty;
                scoreLabel.text = string.Empty;
            }
        }

        /// <summary>
        /// Prefabs and scene objects are assigned in the inspector. Grid.maxPerLine sets how many
        /// rows are created.
        /// </summary>
        public GameObject RowPrefab;
        public GameObject PopupPrefab;
        public UIGrid Grid;
        public UILabel MessageLabel;
        public UILabel TitleLabel;
        public GameObject ScrollParent;
        public bool IsDailyChallenge;

        private MilkUISelector classSelector;
        private MilkUISelector filterSelector;
        private MilkUISelector difficultySelector;
        private MilkUISelector daySelector;
        private GameObject floorTitle;
        private GameObject levelTitle;
        private GameObject nameTitle;
        private Leaderboard leaderboard;
        private HighScoresPopup popup;
        private MilkUIAutoButtonKeys autoKeys;
        private GameObject lastSelectedObject;
        /// <summary>
        /// Counts the rows filled by the last data update. selectButton never selects beyond it.
        /// </summary>
        private int activeButtons;

        /// <summary>
        /// The order matches the grid's child order, because OnSelectionChange turns a child
        /// position into an index into this list.
        /// </summary>
        private List<ItemData> items;

        /// <summary>
        /// Suffixes passed to SceneUtils.GetChildWithSuffix to find the selectors and column titles
        /// among this object's children.
        /// </summary>
        public string ClassFilterTag = string.Empty;
        public string StandardFilterTag = string.Empty;
        public string DifficultyFilterTag = string.Empty;
        public string DaySelectorTag = string.Empty;
        public string FloorTitleTag = string.Empty;
        public string LevelTitleTag = string.Empty;
        public string NameTitleTag = string.Empty;

        /// <summary>
        /// Option index x is class index x in CharacterClassManager. ApplyClass depends on this
        /// when it passes the selector index back to GetClass. Each label is the localized
        /// "&lt;Id&gt;Name" text, a dash, then the localized Id.
        /// </summary>
        private void GetClasses()
        {
            classSelector.Options.Clear();
            for (int x = 0; x < CharacterClassManager.Classes.Count; ++x)
            {
                CharacterClass c = CharacterClassManager.GetClass(x);
                classSelector.Options.Add(
                    Localization.Get(c.Id + "Name")
                    + " - "
                    + Localization.Get(CharacterClassManager.GetClass(x).Id)
                );
            }

            classSelector.CurrentOptionIndex = 0;
            classSelector.UpdateValues();
        }

        private void GetFilters()
        {
            filterSelector.Options.Clear();

            // Only the first two ScoreLocations values are offered. Their labels come from the key
            // "FILTER_" plus the upper-cased enum name, and the option index is cast straight back
            // to ScoreLocations in ApplyFilter.
            for (int x = 0; x < 2; ++x)
            {
                ScoreLocations loc = (ScoreLocations)x;
                filterSelector.Options.Add(Localization.Get("FILTER_" + loc.ToString().ToUpper()));
            }

            filterSelector.UpdateValues();
        }

        /// <summary>
        /// The option order must stay in step with GameDifficulty, because ApplyClass casts the
        /// selected index to that enum. Index 1, Normal, is the default.
        /// </summary>
        private void GetDifficulties()
        {
            difficultySelector.Options.Clear();
            difficultySelector.Options.Add(Localization.Get("DIFFICULTY_EASY"));
            difficultySelector.Options.Add(Localization.Get("DIFFICULTY_NORMAL"));
            difficultySelector.Options.Add(Localization.Get("DIFFICULTY_HARD"));
            difficultySelector.Options.Add(Localization.Get("DIFFICULTY_ENDLESS"));

            difficultySelector.CurrentOptionIndex = 1;
            difficultySelector.UpdateValues();
        }

        /// <summary>
        /// Adds one option per UTC calendar day from the daily-challenge start date through today,
        /// inclusive. For example, a start date two days before today gives three options, and the
        /// last one, today, is selected. ApplyDay turns the index back into a date by adding that
        /// many days to the start date. Looping is turned off so the list does not wrap from today
        /// to the first day.
        /// </summary>
        private void GetDays()
        {
            daySelector.Options.Clear();
            daySelector.Loop = false;

            DateTime now = PlatformInterface.Instance.CurrentTime.ToUniversalTime().Date;
            for (DateTime t = GameGlobals.LeaderboardDailyChallengeStartDate; t <= now; t += new TimeSpan(1, 0, 0, 0))
            {
                daySelector.Options.Add(GameMath.DateToString(t));
            }

            daySelector.CurrentOptionIndex = daySelector.Options.Count - 1;
            daySelector.UpdateValues();
        }

        void Awake()
        {
            leaderboard = new Leaderboard();
            // Subscribing here, before any load call, means every update reaches
            // leaderboard_OnDataUpdated. OnDestroy removes the handler.
            leaderboard.OnDataUpdated += leaderboard_OnDataUpdated;

            if (!IsDailyChallenge)
            {
                classSelector = SceneUtils.GetChildWithSuffix(gameObject, ClassFilterTag).GetComponent<MilkUISelector>();
                GetClasses();

                difficultySelector = SceneUtils.GetChildWithSuffix(gameObject, DifficultyFilterTag).GetComponent<MilkUISelector>();
                GetDifficulties();
            }
            else
            {
                daySelector = SceneUtils.GetChildWithSuffix(gameObject, DaySelectorTag).GetComponent<MilkUISelector>();
                GetDays();
            }

            filterSelector = SceneUtils.GetChildWithSuffix(gameObject, StandardFilterTag).GetComponent<MilkUISelector>();
            // Without friends support the filter selector is hidden. ApplyFilter then forces the
            // Local filter.
            if (PlatformInterface.Instance.SupportsFriends)
            {
                GetFilters();
            }
            else
            {
                filterSelector.gameObject.SetActive(false);
            }

            levelTitle = SceneUtils.GetChildWithSuffix(gameObject, LevelTitleTag);
            floorTitle = SceneUtils.GetChildWithSuffix(gameObject, FloorTitleTag);
            nameTitle = SceneUtils.GetChildWithSuffix(gameObject, NameTitleTag);
            if (!PlatformInterface.Instance.LeaderboardManager.SupportsScoreDetails)
            {
                levelTitle.SetActive(false);
                floorTitle.SetActive(false);
            }

            // The popup is created once, hidden, and later moved and filled for whichever row gets
            // selected.
            popup = NGUITools.AddChild(gameObject, PopupPrefab).GetComponent<HighScoresPopup>();
            popup.gameObject.SetActive(false);

            MilkUIButtonController buttonController = GetComponent<MilkUIButtonController>();
            buttonController.OnSelectionChange += OnSelectionChange;

            items = new List<ItemData>();

            // Creates the rows, then wraps every child of the grid in order. Any child already
            // under the grid therefore also becomes an item.
            for (int x = 0; x < Grid.maxPerLine; ++x)
            {
                GameObject newRow = NGUITools.AddChild(Grid.gameObject, RowPrefab);
                newRow.name = "Row " + GameMath.IntToString(x, "D2");
            }

            Grid.Reposition();

            for (int x = 0; x < Grid.transform.childCount; ++x)
            {
                items.Add(new ItemData(Grid.transform.GetChild(x)));
            }

            MessageLabel.text = Localization.Get("Loading scores");
        }

        /// <summary>
        /// Fires when the button controller changes selection, and is also called directly after
        /// data updates and Apply calls. autoKeys is set only in Start, so selection changes before
        /// then are ignored. lastSelectedObject is recorded before the row checks, so even a row
        /// that gets no popup is remembered for re-selection after the next update.
        /// </summary>
        void OnSelectionChange(GameObject previous, GameObject obj)
        {
            if (autoKeys == null || obj == null)
            {
                return;
            }

            UIWidget selObject = obj.GetComponent<UIWidget>();
            if (selObject == null)
            {
                return;
            }

            UIWidget popupWidget = popup.GetComponent<UIWidget>();
            lastSelectedObject = obj;

            // Based on the selected button, find the index of the selected leaderboard item
            int index = -1;
            // The loop stops at the first child that matches the selected object.
            for (int x = 0; index < 0 && x < Grid.transform.childCount; ++x)
            {
                if (Grid.transform.GetChild(x).gameObject == obj)
                {
                    index = x;
                }
            }

            if (index < 0 || index >= items.Count || items[index].CharacterClass == null)
            {
                return;
            }

            if (!items[index].Enabled)
            {
                return;
            }

            // Show the popup for that item
            popup.gameObject.SetActive(true);
            // Places the popup to the left of the row: from the row's left edge (centre minus half
            // its scaled width) it moves back by three quarters of the popup width. Both widths
            // use the row's lossy scale. For a row at x 0, width 400, popup width 200 and scale
            // 0.01, x is 0 − 2 − 1.5 = −3.5.
            popupWidget.transform.position = new Vector3((selObject.transform.position.x - (selObject.width * selObject.transform.lossyScale.x * 0.5f)) - (popupWidget.width * selObject.transform.lossyScale.x * 0.75f), selObject.transform.position.y, selObject.transform.position.z);

            StringBuilder sb = new StringBuilder();
            // Time is split into minutes and seconds, so 125 shows as "02:05". The [FFFF55] and
            // [-] tags colour only the caption.
            sb.AppendLine("[FFFF55]" + Localization.Get("Time") + ": [-]" + GameMath.IntToString(items[index].Time / 60, "00") + ":" + GameMath.IntToString(items[index].Time % 60, "00"));
            sb.AppendLine("[FFFF55]" + Localization.Get("Kills") + ": [-]" + GameMath.IntToString(items[index].Kills, "#,0"));
            sb.AppendLine("[FFFF55]" + Localization.Get("Rooms cleared") + ": [-]" + items[index].RoomsCleared);
            sb.AppendLine("[FFFF55]" + Localization.Get("Items picked up") + ": [-]" + items[index].ItemsPickedUp);
            sb.AppendLine("[FFFF55]" + Localization.Get("Damage inflicted") + ": [-]" + GameMath.IntToString(items[index].DamageInflicted, "#,0"));
            sb.AppendLine("[FFFF55]" + Localization.Get("Damage taken") + ": [-]" + GameMath.IntToString(items[index].DamageTaken, "#,0"));

            popup.Show(sb.ToString().Trim());
        }

        public void UpClick()
        {
            leaderboard.Up();
        }

        public void DownClick()
        {
            leaderboard.Down();
        }

        public void PageUpClick()
        {
            leaderboard.PageUp();
        }

        public void PageDownClick()
        {
            leaderboard.PageDown();
        }

        /// <summary>
        /// Runs for every leaderboard update and once with null from Start. A null argument shows
        /// the loading text. An error shows a message matched to its kind, and an empty list shows
        /// "No entries found". In all three cases the grid is hidden and index stays 0. Otherwise
        /// the first rows are filled, up to the smaller of the score count and the row count.
        /// </summary>
        private void leaderboard_OnDataUpdated(Leaderboard obj)
        {
            int index = 0;

            if (obj == null || obj.ScoreList.Count <= 0 || obj.IsLeaderboardError)
            {
                Grid.gameObject.SetActive(false);
                if (obj != null)
                {
                    if (obj.IsLeaderboardError)
                    {
                        switch (obj.LeaderboardError)
                        {
                            case LeaderboardRequestResult.NetworkError:
                                MessageLabel.text = Localization.Get("LeaderboardNetworkError");
                                break;
                            case LeaderboardRequestResult.PermissionError:
                                MessageLabel.text = Localization.Get("LeaderboardPermissionError");
                                break;
                            case LeaderboardRequestResult.VersionError:
                                MessageLabel.text = Localization.Get("LeaderboardVersionError");
                                break;
                            default:
                                MessageLabel.text = Localization.Get("LeaderboardUnknownError");
                                break;
                        }
                    }
                    else
                    {
                        MessageLabel.text = Localization.Get("No entries found");
                    }
                }
                else
                {
                    MessageLabel.text = Localization.Get("Loading scores");
                }

                MessageLabel.gameObject.SetActive(true);
                if (ScrollParent != null)
                {
                    ScrollParent.SetActive(false);
                }
            }
            else
            {
                MessageLabel.gameObject.SetActive(false);
                Grid.gameObject.SetActive(true);
                if (ScrollParent != null)
                {
                    ScrollParent.SetActive(true);
                }

                for (; index < obj.ScoreList.Count && index < items.Count; ++index)
                {
                    items[index].SetData(obj.ScoreList[index]);
                }
            }

            // With 3 scores and 10 rows, activeButtons becomes 3 and rows 3 to 9 are disabled by
            // the loop below.
            activeButtons = index;

            for (; index < items.Count; ++index)
            {
                items[index].Disable();
            }

            // If the remembered row was just disabled, the selection moves to row 0. Otherwise
            // OnSelectionChange runs again so the popup shows the new entry for the same row.
            if (lastSelectedObject != null && !lastSelectedObject.activeInHierarchy)
            {
                selectButton(0);
            }
            else
            {
                OnSelectionChange(null, lastSelectedObject);
            }
        }

        /// <summary>
        /// Does nothing while no rows are filled. A request past the filled rows is clamped to the
        /// last one, so with 3 filled rows, index 9 becomes 2. The loop then steps back past any
        /// row that is not itself active.
        /// </summary>
        private void selectButton(int index)
        {
            if (activeButtons <= 0)
            {
                return;
            }

            index = index >= activeButtons ? activeButtons - 1 : index;
            Transform t = Grid.transform.GetChild(index);

            while (!t.gameObject.activeSelf && index > 0 && index < Grid.transform.childCount)
            {
                t = Grid.transform.GetChild(--index);
            }

            if (index >= 0 && index < Grid.transform.childCount)
            {
                MilkUIButtonKeys newButton = t.GetComponent<MilkUIButtonKeys>();
                newButton.Controller.selectedObject = t.gameObject;
                lastSelectedObject = t.gameObject;
            }
        }

        /// <summary>
        /// Calling the handler with null puts the screen in the loading state before the first
        /// request, and disables every row.
        /// </summary>
        void Start()
        {
            // Get initial leaderboard data
            leaderboard_OnDataUpdated(null);

            if (!IsDailyChallenge)
            {
                leaderboard.UpdateLeaderboard(items.Count);
            }
            else
            {
                leaderboard.InitDailyLeaderboard(items.Count);
                // In daily mode the first load goes through ApplyDay, which requests the day
                // currently chosen in the day selector: today by default.
                ApplyDay();
            }
            
            autoKeys = Grid.GetComponent<MilkUIAutoButtonKeys>();
            autoKeys.enabled = true;
            // selectButton returns early while activeButtons is still zero, so this selects a row
            // only if data has already arrived.
            if (Grid.transform.childCount > 0)
            {
                selectButton(0);
            }
        }

        void OnDestroy()
        {
            if (leaderboard != null)
            {
                leaderboard.OnDataUpdated -= leaderboard_OnDataUpdated;
            }

            leaderboard = null;
        }

        /// <summary>
        /// The else-if chain handles at most one menu action per frame.
        /// </summary>
        void Update()
        {
            if (InputManager.MenuPrevPageRepeat())
            {
                leaderboard.PageUp();
            }
            else if (InputManager.MenuNextPageRepeat())
            {
                leaderboard.PageDown();
            }
            else if (InputManager.MenuGoToFirst())
            {
                leaderboard.GoToFirst();
                selectButton(0);
            }
            else if (InputManager.MenuGoToLast())
            {
                leaderboard.GoToLast();
                // Asks for the last grid slot, and selectButton clamps it to the last filled row.
                selectButton(Grid.maxPerLine - 1);
            }
            else if (InputManager.MenuInteract())
            {
                MilkUIButtonController c = GetComponent<MilkUIButtonController>();
                GameObject sel = c.selectedObject;
                if (sel != null)
                {
                    // Finds the item whose row is selected and opens the platform gamer card for
                    // that entry, for the main player. Rows without an entry are skipped.
                    for (int x = 0; x < items.Count; ++x)
                    {
                        ItemData data = items[x];
                        if (data.GameObject == sel)
                        {
                            if (data.LeaderboardEntry != null)
                            {
                                IGamer g = data.LeaderboardEntry.GetGamer();
                                Debug.Log("Showing profile for row " + x + "(Gamertag: " + g.Gamertag + ") - Unique ID " + g.UniqueId);
                                PlatformInterface.Instance.ShowGamerCard(GameManager.MainPlayerIndex.Value, data.LeaderboardEntry.GetGamer());
                            }
                        }
                    }
                }
            }
            else if (InputManager.MenuUpRepeat() && lastSelectedObject == Grid.transform.GetChild(0).gameObject)
            {
                leaderboard.Up();
            }
            else if (InputManager.MenuDownRepeat() && lastSelectedObject == Grid.transform.GetChild(Grid.transform.childCount - 1).gameObject)
            {
                leaderboard.Down();
            }
        }

        public void BackButtonClick()
        {
            PanelManager.Instance.Pop();
        }

        /// <summary>
        /// After FindMe the filter selector is set to whatever filter the leaderboard now holds, so
        /// the shown option matches the data.
        /// </summary>
        public void FindMe()
        {
            if (leaderboard != null)
            {
                leaderboard.FindMe();
                filterSelector.CurrentOptionIndex = (int) leaderboard.Filter;
            }
        }

        /// <summary>
        /// Shows the loading state and requests the chosen day's leaderboard. The title then shows
        /// the date and the class that the random source from InitializeDailyChallenge picks for
        /// that date.
        /// </summary>
        public void ApplyDay()
        {
            if (!IsDailyChallenge)
            {
                return;
            }

            popup.Show(null);
            MessageLabel.text = Localization.Get("Loading scores");
            MessageLabel.gameObject.SetActive(true);
            Grid.gameObject.SetActive(false);
            if (ScrollParent != null)
            {
                ScrollParent.gameObject.SetActive(false);
            }

            // Option index n is n days after the start date, matching how GetDays built the list.
            DateTime date = GameGlobals.LeaderboardDailyChallengeStartDate
                            + new TimeSpan(daySelector.CurrentOptionIndex, 0, 0, 0);

            leaderboard.LoadDailyChallengeLeaderboard(date);
            FastRandom rand = GameGlobals.InitializeDailyChallenge(date);
            CharacterClass cc = rand.PickOne(CharacterClassManager.Classes);

            StringBuilder sb = new StringBuilder();
            sb.Append(GameMath.DateToString(date));
            sb.Append(" - ");
            sb.Append(Localization.Get(cc.Id));

            TitleLabel.text = sb.ToString();

            // The grid was just deactivated, so row 0 fails the Enabled check and no popup opens.
            // The call mainly records row 0 as lastSelectedObject for re-selection once data
            // arrives.
            OnSelectionChange(null, Grid.transform.GetChild(0).gameObject);
        }

        public void ApplyClass()
        {
            if (IsDailyChallenge)
            {
                return;
            }

            popup.Show(null);
            MessageLabel.text = Localization.Get("Loading scores");
            MessageLabel.gameObject.SetActive(true);
            Grid.gameObject.SetActive(false);
            if (ScrollParent != null)
            {
                ScrollParent.gameObject.SetActive(false);
            }

            // The bound check leaves the current data in place when the selector index has no
            // matching class.
            if (classSelector.CurrentOptionIndex < CharacterClassManager.Classes.Count)
            {
                leaderboard.LoadClassLeaderboard(CharacterClassManager.GetClass(classSelector.CurrentOptionIndex),
                    (GameDifficulty) difficultySelector.CurrentOptionIndex);
            }

            OnSelectionChange(null, Grid.transform.GetChild(0).gameObject);
        }

        public void ApplyFilter()
        {
            popup.Show(null);
            MessageLabel.text = Localization.Get("Loading scores");
            MessageLabel.gameObject.SetActive(true);
            Grid.gameObject.SetActive(false);
            if (ScrollParent != null)
            {
                ScrollParent.gameObject.SetActive(false);
            }

            if (PlatformInterface.Instance.SupportsFriends)
            {
                // The selector index is cast straight to ScoreLocations, which matches the order
                // GetFilters used.
                leaderboard.Filter = (ScoreLocations) filterSelector.CurrentOptionIndex;
            }
            else
            {
                leaderboard.Filter = ScoreLocations.Local;
            }

            OnSelectionChange(null, Grid.transform.GetChild(0).gameObject);
        }
    }
