/*
 * Counts per player and per stat id, held in memory. Nested tables are created on the first
 * increment, so any new stat starts from zero.
 */
using System.Collections.Generic;

namespace Lorrevia.Game.Stats
{
    /// <summary>
    /// The platform's per-player stat counters, by stat id.
    /// </summary>
    public class StatManager
    {
        public static StatManager Instance { get; internal set; }

        private Dictionary<PlayerIndex, Dictionary<string, int>> values = new Dictionary<PlayerIndex, Dictionary<string, int>>();

        public void IncStatValue(PlayerIndex playerIndex, string statId)
        {
            IncStatValue(playerIndex, statId, 1);
        }

        public void IncStatValue(PlayerIndex playerIndex, string statId, int delta)
        {
            Dictionary<string, int> stats;
            // The player's table is made on first use.
            if (!values.TryGetValue(playerIndex, out stats))
            {
                stats = new Dictionary<string, int>();
                values.Add(playerIndex, stats);
            }
            int value;
            // TryGetValue leaves value at 0 for an unseen stat, so a first increment of 5 stores
            // 5.
            stats.TryGetValue(statId, out value);
            stats[statId] = value + delta;
        }
    }
}
