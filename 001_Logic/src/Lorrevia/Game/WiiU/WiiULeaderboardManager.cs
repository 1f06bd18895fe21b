/*
 * Implements the score boards on the ranking component. Board names and gamertags are hashed to
 * 32-bit ids. A write uploads a run's packed details and its score under one unique id. A read
 * fetches one range of the board, sorts it by rank and wraps each row as an Entry. Paging and
 * finding the player happen locally on each fresh fetch, so every page request goes back to the
 * network. One ranking component, made on first use, serves all requests.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Lorrevia.Game.Scores;
using UnityEngine;

namespace Lorrevia.Game.WiiU
{
    /// <summary>
    /// Boards kept by the network library's ranking service (WUNA_Ranking). A board name maps to
    /// a ranking category; each run is an entry under a unique id whose high half is the gamer's
    /// id, and the entry's common data holds the gamertag and the run's details. Every request
    /// fetches the board's first 255 entries (the most one ranking request gives) and pages and
    /// finds the player among them. Without friends, every filter shows the whole board.
    /// </summary>
    internal class WiiULeaderboardManager : LeaderboardManager
    {
        /// <summary>
        /// Length of the single range request; entries ranked past it are never seen.
        /// </summary>
        private const int MaxEntries = 255;
        /// <summary>
        /// Longer gamertags are cut to this many chars, so the name takes at most 32 bytes plus its
        /// length byte.
        /// </summary>
        private const int MaxNameLength = 16;

        private WUNA_Ranking ranking;
        /// <summary>
        /// Added to the seconds timestamp so that runs written in the same second get different
        /// ids.
        /// </summary>
        private uint runCount;

        public override bool SupportsScoreDetails
        {
            get { return true; }
        }

        private WUNA_Ranking Ranking
        {
            get
            {
                // Made on first use and kept across scene loads, so the one component serves every
                // request.
                if (ranking == null)
                {
                    GameObject go = new GameObject("WiiURanking");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    ranking = go.AddComponent<WUNA_Ranking>();
                    ranking.m_PiaLib = false;
                }
                return ranking;
            }
        }

        public override void RequestLeaderboard(PlayerIndex playerIndex, string leaderboardName, ScoreLocations filter, ScorePeriod period, object parameters, Action<ILeaderboard, LeaderboardRequestResult, object> callback)
        {
            // playerIndex, filter and period are not used: the board is always fetched from its
            // start. The Board gets the number of fetched entries, at most 255.
            Fetch(leaderboardName, (result, entries) =>
            {
                ILeaderboard board = null;
                if (result == LeaderboardRequestResult.Ok)
                {
                    board = new Board(this, leaderboardName, entries.Count);
                }
                callback(board, result, parameters);
            });
        }

        public override void BestPlace(PlayerIndex playerIndex, ScoreLocations filter, ScorePeriod period, string leaderboardName, object parameters, Action<int, int, object> callback)
        {
            Fetch(leaderboardName, (result, entries) =>
            {
                if (result != LeaderboardRequestResult.Ok)
                {
                    // On failure: no place and zero entries.
                    callback(-1, 0, parameters);
                    return;
                }
                int index = FindPlayer(entries, playerIndex);
                // GlobalRank comes from the service's 1-based order, so order 3 is reported as
                // place 2.
                callback(index < 0 ? -1 : entries[index].GlobalRank, entries.Count, parameters);
            });
        }

        /// <summary>
        /// Each run gets an entry of its own: its details go in first, then its score.
        /// </summary>
        public override void WriteScore(PlayerIndex playerIndex, string leaderboardName, int score, IList<int> extraData, Action<LeaderboardRequestResult> callback = null)
        {
            // High 32 bits hold the player's id from the gamertag hash. Low 32 bits hold UTC
            // seconds, truncated to uint, plus the running counter; the sum wraps unchecked. Two
            // writes in the same second therefore get seconds+n and seconds+n+1.
            ulong uniqueId = ((ulong)PlayerId(playerIndex) << 32) | unchecked((uint)(DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond) + runCount++);

            WUNA_Ranking.UPLOADCOMMON_ARG common = new WUNA_Ranking.UPLOADCOMMON_ARG();
            common.uniqueId = uniqueId;
            // Gamertag and details go in the common data, which is uploaded under the unique id
            // with no category.
            common.param.data = EncodeCommonData(Player.GetPlayerName(playerIndex), extraData);
            // Size is a byte. A 16-char name with 10 details gives 1 + 32 + 40 = 73 bytes.
            common.param.size = (byte)common.param.data.Length;
            common.callback = (ok, netError, returnCode) =>
            {
                if (!ok)
                {
                    Debug.LogWarning("The details of a score on " + leaderboardName + " were not written");
                }
            };
            // The two uploads start without waiting for each other; only the score upload reports
            // to the caller, and a failed details upload is only logged.
            Ranking.UploadCommonAsync(common);

            WUNA_Ranking.UPLOADRANK_ARG upload = new WUNA_Ranking.UPLOADRANK_ARG();
            upload.uniqueId = uniqueId;
            upload.param.category = Category(leaderboardName);
            // Negative scores are stored as 0.
            upload.param.score = (uint)Math.Max(0, score);
            // The sort order is taken from SortMode at the moment of writing.
            upload.param.orderBy = (byte)(SortMode == SortModes.Descending ? WUNA_Ranking.ORDER_BY.BY_DESC : WUNA_Ranking.ORDER_BY.BY_ASC);
            upload.param.updateMode = (byte)WUNA_Ranking.UPDATE_MODE.MODE_NORMAL;
            upload.callback = (ok, netError, returnCode) =>
            {
                if (callback != null)
                {
                    callback(ok ? LeaderboardRequestResult.Ok : Failure(netError));
                }
            };
            Ranking.UploadAsync(upload);
        }

        private void Fetch(string leaderboardName, Action<LeaderboardRequestResult, List<Entry>> callback)
        {
            // One range request from offset 0 for up to MaxEntries entries of this board, over all
            // time, with no filter group.
            WUNA_Ranking.GETRANK_ARG arg = new WUNA_Ranking.GETRANK_ARG();
            arg.param.mode = (uint)WUNA_Ranking.RANKING_MODE.MODE_RANGE;
            arg.param.category = Category(leaderboardName);
            arg.param.flags = (uint)WUNA_Ranking.RANKING_FLAG.TOTAL;
            arg.param.orderCalc = (byte)WUNA_Ranking.ORDER_CALCULATION.CALCULATION_113;
            arg.param.groupIndex = (byte)WUNA_Ranking.FILTER_GROUP_INDEX.INDEX_NONE;
            arg.param.timeScope = (byte)WUNA_Ranking.TIME_SCOPE.SCOPE_ALL;
            arg.param.offset = 0;
            arg.param.length = MaxEntries;
            arg.principalIdUseCurrentLogin = true;
            arg.callback = (ok, result, netError, returnCode) =>
            {
                List<Entry> entries = new List<Entry>();
                if (!ok)
                {
                    // On failure the callback gets an empty list, never null.
                    callback(Failure(netError), entries);
                    return;
                }
                // Reads no more than the smaller of the reported count and the array length; a
                // null array gives an empty list.
                for (int i = 0; result.rankData != null && i < result.rankDataCount && i < result.rankData.Length; i++)
                {
                    entries.Add(new Entry(result.rankData[i]));
                }
                // Sorted by rank, so FindPlayer's first match is the player's best, and list index
                // i matches page position i.
                entries.Sort((a, b) => a.GlobalRank.CompareTo(b.GlobalRank));
                callback(LeaderboardRequestResult.Ok, entries);
            };
            Ranking.GetRankAsync(arg);
        }

        /// <summary>
        /// The player's best entry: the first whose unique id carries the player's id.
        /// </summary>
        private static int FindPlayer(List<Entry> entries, PlayerIndex playerIndex)
        {
            uint playerId = PlayerId(playerIndex);
            // Compares the high half of each entry's unique id with the player's id; -1 when
            // nothing matches.
            return entries.FindIndex(e => (uint)(e.NexUniqueId >> 32) == playerId);
        }

        private static LeaderboardRequestResult Failure(uint netError)
        {
            // A nonzero network error code means a network failure; otherwise the cause is
            // unknown.
            return netError != 0 ? LeaderboardRequestResult.NetworkError : LeaderboardRequestResult.ErrorUnknown;
        }

        internal static uint Category(string leaderboardName)
        {
            // 32-bit FNV-1a over the name's chars: offset basis 2166136261, prime 16777619. Each
            // UTF-16 char is XORed in whole, not byte by byte.
            uint hash = 2166136261;
            foreach (char c in leaderboardName)
            {
                hash = unchecked((hash ^ c) * 16777619);
            }
            return hash;
        }

        private static uint PlayerId(PlayerIndex playerIndex)
        {
            // Setting the low bit keeps the id nonzero: a hash of 0x1234 gives 0x1235.
            return Category(Player.GetPlayerName(playerIndex)) | 1;
        }

        /// <summary>
        /// Name length in chars, the name in UTF-16, then each detail as 4 bytes.
        /// </summary>
        private static byte[] EncodeCommonData(string gamertag, IList<int> extraData)
        {
            if (gamertag.Length > MaxNameLength)
            {
                gamertag = gamertag.Substring(0, MaxNameLength);
            }
            List<byte> bytes = new List<byte>();
            // The length byte counts chars: a 5-char name gives 5, then 10 bytes of little-endian
            // UTF-16.
            bytes.Add((byte)gamertag.Length);
            bytes.AddRange(Encoding.Unicode.GetBytes(gamertag));
            foreach (int value in extraData)
            {
                // BitConverter uses the machine's byte order, and Entry reads the values back with
                // it.
                bytes.AddRange(BitConverter.GetBytes(value));
            }
            return bytes.ToArray();
        }

        private class Entry : ILeaderboardEntry, IGamer
        {
            private int globalRank;
            private string gamertag = string.Empty;
            private int score;
            private List<int> extraData;
            private ulong nexUniqueId;

            public Entry(WiiUNexPlugin.WUNP_RANKINGRANKDATA data)
            {
                // The service's order is 1-based; GlobalRank is 0-based.
                globalRank = (int)data.order - 1;
                score = (int)data.score;
                nexUniqueId = data.nexUniqueId;

                byte[] bytes = data.commonData.data;
                // Reads no further than both the array length and the declared size allow.
                int size = bytes != null ? Math.Min(bytes.Length, data.commonData.size) : 0;
                // Parses only when the name fits: with bytes[0] = 5 the size must be at least 11.
                // Otherwise the gamertag stays empty and ExtraData stays null.
                if (size > 0 && 1 + bytes[0] * 2 <= size)
                {
                    gamertag = Encoding.Unicode.GetString(bytes, 1, bytes[0] * 2);
                    extraData = new List<int>();
                    // Reads whole 4-byte values after the name; a partial value at the end is
                    // dropped.
                    for (int i = 1 + bytes[0] * 2; i + 4 <= size; i += 4)
                    {
                        extraData.Add(BitConverter.ToInt32(bytes, i));
                    }
                }
            }

            public int GlobalRank
            {
                get { return globalRank; }
            }

            public string Gamertag
            {
                get { return gamertag; }
            }

            public int Score
            {
                get { return score; }
            }

            public IList<int> ExtraData
            {
                get { return extraData; }
            }

            public string UniqueId
            {
                // 16 uppercase hex digits, zero-padded.
                get { return nexUniqueId.ToString("X16"); }
            }

            public ulong NexUniqueId
            {
                get { return nexUniqueId; }
            }

            public IGamer GetGamer()
            {
                // The entry is its own gamer, giving the name and the id read from the ranking.
                return this;
            }
        }

        private class Board : ILeaderboard
        {
            private WiiULeaderboardManager manager;
            private string name;
            private int entryCount;

            public Board(WiiULeaderboardManager manager, string name, int entryCount)
            {
                this.manager = manager;
                this.name = name;
                this.entryCount = entryCount;
            }

            public int EntryCount
            {
                get { return entryCount; }
            }

            public void RequestScores(int start, int end, object parameters, Action<ILeaderboard, LeaderboardRequestResult, IEnumerable<ILeaderboardEntry>, int, int, object> callback)
            {
                // Each page is a fresh fetch of the whole range.
                manager.Fetch(name, (result, entries) => Answer(result, entries, start, end, parameters, callback));
            }

            public void RequestScoresAroundPlayer(PlayerIndex playerIndex, int above, int below, object parameters, Action<ILeaderboard, LeaderboardRequestResult, IEnumerable<ILeaderboardEntry>, int, int, object> callback)
            {
                manager.Fetch(name, (result, entries) =>
                {
                    int index = FindPlayer(entries, playerIndex);
                    // With the player at index 10, above 2 and below 3: start 8 and end 14,
                    // exclusive, for 6 entries. With no entry (index -1): start 0 and end above +
                    // below + 1, the first page of that size.
                    int start = Math.Max(0, index - above);
                    int end = index >= 0 ? index + below + 1 : above + below + 1;
                    Answer(result, entries, start, end, parameters, callback);
                });
            }

            private void Answer(LeaderboardRequestResult result, List<Entry> entries, int start, int end, object parameters, Action<ILeaderboard, LeaderboardRequestResult, IEnumerable<ILeaderboardEntry>, int, int, object> callback)
            {
                List<ILeaderboardEntry> page = new List<ILeaderboardEntry>();
                if (result != LeaderboardRequestResult.Ok)
                {
                    // On failure the page is empty and the entry count is -1, meaning unknown.
                    callback(this, result, page, start, -1, parameters);
                    return;
                }
                // The count is refreshed from this fetch.
                entryCount = entries.Count;
                // Stops at the end of the fetched list, so a page starting past the last fetched
                // entry comes back empty.
                for (int i = Math.Max(0, start); i < end && i < entries.Count; i++)
                {
                    page.Add(entries[i]);
                }
                callback(this, result, page, start, entryCount, parameters);
            }
        }
    }
}
