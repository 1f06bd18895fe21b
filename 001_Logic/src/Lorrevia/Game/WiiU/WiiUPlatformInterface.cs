/*
 * Stands in for the console's platform services. Init builds the single instance, and its
 * constructor signs in one gamer on PlayerIndex.One; every gamepad lookup and sign-in request then
 * resolves to that gamer. Leaderboards go to a WiiULeaderboardManager created with the instance.
 * Presence, awards and gamer cards are written to the Unity log rather than shown. Stat and award
 * managers exist only after InitStatManager and InitAwardManager are called, so ShowAchievements
 * needs InitAwardManager to run first.
 */
using System;
using System.Collections.Generic;
using Lorrevia.Game.Awards;
using Lorrevia.Game.Scores;
using Lorrevia.Game.Stats;
using UnityEngine;

namespace Lorrevia.Game.WiiU
{
    /// <summary>
    /// The console: the user who started the game is the one signed-in gamer (PlayerIndex.One)
    /// and plays on the GamePad. Boards are the network library's rankings. The console's overlay
    /// (presence, awards, gamer cards) is only logged.
    /// </summary>
    public class WiiUPlatformInterface : PlatformInterface
    {
        /// <summary>
        /// Holds exactly the one gamer the constructor adds. GetGamer(GamepadIndex) reads element
        /// 0, so the list must never be emptied.
        /// </summary>
        private List<ISignedInGamer> gamers = new List<ISignedInGamer>();
        private LeaderboardManager leaderboardManager = new WiiULeaderboardManager();

        /// <summary>
        /// Private, so Init is the only way to build one. Each Init call builds a fresh object with
        /// a new gamer and leaderboard manager, and replaces Instance.
        /// </summary>
        private WiiUPlatformInterface()
        {
            gamers.Add(new WiiUGamer("Player", PlayerIndex.One));
        }

        public static void Init()
        {
            Instance = new WiiUPlatformInterface();
        }

        public override List<ISignedInGamer> Gamers
        {
            get { return gamers; }
        }

        public override LeaderboardManager LeaderboardManager
        {
            get { return leaderboardManager; }
        }

        public override bool SupportsFriends
        {
            get { return false; }
        }

        /// <summary>
        /// Storage, stats and awards answer at once here, and the ranking component polls its own
        /// results, so there is nothing to pump.
        /// </summary>
        public override void Update()
        {
        }

        public override void Dispose()
        {
            // Only clears the static Instance, which stays null until Init runs again.
            Instance = null;
        }

        public override void InitStatManager()
        {
            // Each call replaces any existing StatManager.Instance with a new one.
            StatManager.Instance = new StatManager();
        }

        public override void InitAwardManager()
        {
            AwardManager.Instance = new AwardManager();
        }

        public override ISignedInGamer GetGamer(PlayerIndex playerIndex)
        {
            // Searches the one-gamer list, so PlayerIndex.One returns the gamer and any other
            // index returns null.
            foreach (ISignedInGamer gamer in gamers)
            {
                if (gamer.PlayerIndex == playerIndex)
                {
                    return gamer;
                }
            }
            return null;
        }

        /// <summary>
        /// Every pad belongs to the console's user.
        /// </summary>
        public override ISignedInGamer GetGamer(GamepadIndex gamepad)
        {
            // Invalid (-1) means input from no pad and gets null. Every other value, even a slot
            // other than the GamePad's 0, maps to the single gamer.
            if ((int)gamepad < 0)
            {
                return null;
            }
            return gamers[0];
        }

        public override void ShowSignIn(GamepadIndex gamepad, bool onlineOnly, Action<ISignedInGamer, GamepadIndex> callback)
        {
            // Answers at once with no sign-in screen: onlineOnly is ignored, the callback runs
            // before this method returns, and GamepadIndex.Invalid gets a null gamer.
            callback(GetGamer(gamepad), gamepad);
        }

        public override void SetPresence(PlayerIndex playerIndex, string mode, string presenceKey)
        {
            Debug.Log("Presence of " + playerIndex + ": " + mode + " (" + presenceKey + ")");
        }

        public override void ClearPresence(PlayerIndex playerIndex)
        {
            Debug.Log("Presence of " + playerIndex + " cleared");
        }

        public override void ShowAchievements(PlayerIndex playerIndex)
        {
            // Relies on InitAwardManager having set AwardManager.Instance. An empty list is logged
            // as "none".
            List<string> awards = AwardManager.Instance.GetAwards(playerIndex);
            Debug.Log("Awards of " + playerIndex + ": " + (awards.Count > 0 ? string.Join(", ", awards) : "none"));
        }

        public override void ShowGamerCard(PlayerIndex playerIndex, IGamer gamer)
        {
            // Reads gamer.Gamertag, so a null gamer throws.
            Debug.Log("Gamer card of " + gamer.Gamertag + " shown to " + playerIndex);
        }

        /// <summary>
        /// MainGamepad starts as null and changes only through SetMainGamepad and ClearMainGamepad;
        /// the platform class never calls either.
        /// </summary>
        private class WiiUGamer : ISignedInGamer
        {
            private string gamertag;
            private PlayerIndex playerIndex;
            private GamepadIndex? mainGamepad;

            public WiiUGamer(string gamertag, PlayerIndex playerIndex)
            {
                this.gamertag = gamertag;
                this.playerIndex = playerIndex;
            }

            public string Gamertag
            {
                get { return gamertag; }
            }

            public string UniqueId
            {
                // Same string as the gamertag, so the one gamer's id is "Player".
                get { return gamertag; }
            }

            public PlayerIndex PlayerIndex
            {
                get { return playerIndex; }
            }

            public GamepadIndex? MainGamepad
            {
                get { return mainGamepad; }
            }

            public void SetMainGamepad(GamepadIndex gamepad)
            {
                mainGamepad = gamepad;
            }

            public void ClearMainGamepad()
            {
                mainGamepad = null;
            }

            /// <summary>
            /// The console gives no gamer picture.
            /// </summary>
            public Texture GetTexture()
            {
                return null;
            }
        }
    }
}
