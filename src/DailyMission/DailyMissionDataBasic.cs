/*
 * Per-mission progress keyed by the inherited ID: a running count and an IsComplete flag, both
 * cleared by Reset.
 */
using System;

namespace DailyMission
{
    [Serializable]
    public class DailyMissionDataBasic: GameDataBase
    {
        public int CurrentCount;
        public bool IsComplete;

        public DailyMissionDataBasic(int missionID) { this.ID = missionID; }
        public void Reset()
        {
            CurrentCount = 0;
            IsComplete = false;
        }
    }
}
