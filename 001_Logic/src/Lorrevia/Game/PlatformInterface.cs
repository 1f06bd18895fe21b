using System;
using System.Collections.Generic;
using Lorrevia.Game.Scores;

namespace Lorrevia.Game
{
    /// <summary>
    /// The console's services: signed-in gamers, presence, clock, stats, awards and leaderboards.
    /// Instance is set by the platform's Init.
    /// </summary>
    public abstract class PlatformInterface
    {
        public static PlatformInterface Instance { get; protected set; }

        public event Action<PlayerIndex, ISignedInGamer> SignedOut;

        public abstract List<ISignedInGamer> Gamers { get; }

        public abstract LeaderboardManager LeaderboardManager { get; }

        public abstract bool SupportsFriends { get; }

        public virtual DateTime CurrentTime
        {
            get { return DateTime.Now; }
        }

        public abstract void Update();

        public abstract void Dispose();

        public abstract void InitStatManager();

        public abstract void InitAwardManager();

        public abstract ISignedInGamer GetGamer(PlayerIndex playerIndex);

        public abstract ISignedInGamer GetGamer(GamepadIndex gamepad);

        /// <summary>
        /// Asks the gamer on the pad to sign in; the callback gets null when that is cancelled.
        /// </summary>
        public abstract void ShowSignIn(GamepadIndex gamepad, bool onlineOnly, Action<ISignedInGamer, GamepadIndex> callback);

        public abstract void SetPresence(PlayerIndex playerIndex, string mode, string presenceKey);

        public abstract void ClearPresence(PlayerIndex playerIndex);

        public abstract void ShowAchievements(PlayerIndex playerIndex);

        public abstract void ShowGamerCard(PlayerIndex playerIndex, IGamer gamer);
    }
}
