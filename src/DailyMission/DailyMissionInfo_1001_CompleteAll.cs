/*
 * Mission 1001 tracks how many of today's missions are complete. Its need is the executing count
 * minus one, so 7 executing missions need 6. On each completion event it recounts the completed
 * executing missions and sets its progress to that count.
 */
using DailyMission;
using UnityEngine;

namespace DailyMission
{
    /// <summary>
    /// 完成所有普通任务的奖励
    /// </summary>
    public class DailyMissionInfo_1001_CompleteAll : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID => 1001;

        public override int _NeedValue
        {
            get
            {
                if (Singleton<DailyMissionCtrl>.Instance._ExcutingDailyMissions == null) return 0;
                return Singleton<DailyMissionCtrl>.Instance._ExcutingDailyMissions.Count - 1;
            }
        }


        protected override void InitInfo()
        {
            EventCentre.AddListener<OnMissionCompleteArgs>(GameEventType.OnMissionComplete, UpdateProgress);

        }


        private void UpdateProgress(OnMissionCompleteArgs args)
        {
            // The count is recomputed from the records rather than incremented, so repeated events
            // cannot push it past the real total.
            int completeCount = 0;
            foreach (var item in Singleton<DailyMissionCtrl>.Instance._ExcutingDailyMissions)
            {
                if (item._MissionProgress.IsComplete)
                {
                    completeCount++;
                }
            }
            SetProgress(completeCount);
        }
    }
}
