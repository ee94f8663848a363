/*
 * Lists the levels from the "Levels" config and answers questions about them using the saved clear
 * states. Levels are checked in config order, which defines what the first uncleared level means.
 * A level counts as cleared only when its saved state has a clear count above zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameView
{
    /// <summary>
    /// The levels (ID 1000 + level number) and which are cleared.
    /// </summary>
    public class RiddleCtrl : BaseCtrl<RiddleCtrl>
    {
        [Serializable]
        private class LevelConfigs
        {
            public List<LevelConfig> levelConfigs;
        }

        [Serializable]
        private class LevelConfig
        {
            public int ID;
            public string Gift;
        }

        public const int LevelIDOffset = 1000;

        private List<LevelConfig> _Levels;

        protected override void Initialize()
        {
            // This must run before any query, because every method reads _Levels.
            _Levels = LocalConfigsCtrl.Load<LevelConfigs>("Levels").levelConfigs;
        }

        protected override void OnGameStart()
        {
        }

        /// <summary>
        /// This is a live view of the saved dictionary, so new clears show up without a reload.
        /// </summary>
        private Dictionary<int, RiddleState> Cleared => Singleton<LocalDataCtrl>.Instance._PlayState.PlayRiddleStates.DataDic;

        private bool IsCleared(int levelID)
        {
            // A saved entry with ClearCount 0 counts as not cleared.
            return Cleared.TryGetValue(levelID, out var state) && state.ClearCount > 0;
        }

        /// <summary>
        /// The first level not yet cleared; the last level when all are.
        /// </summary>
        public int GetLastUnlockLevelID()
        {
            // When the level list is empty, Last throws.
            return (_Levels.FirstOrDefault(x => !IsCleared(x.ID)) ?? _Levels.Last()).ID;
        }

        public bool HasGift(string levelID)
        {
            // The ID is matched as text. Example: "1003" finds level 1003, and a level with an
            // empty Gift returns false.
            return _Levels.Any(x => x.ID.ToString() == levelID && !string.IsNullOrEmpty(x.Gift));
        }

        public bool IsFullClearnLevel()
        {
            // An empty level list returns true.
            return _Levels.All(x => IsCleared(x.ID));
        }
    }
}
