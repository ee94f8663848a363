/*
 * Mission 1002 adds one to its progress on each PopFinalTestComplete event, ignores the event
 * arguments, and is always eligible for the draw.
 */
using DailyMission;
using UnityEngine;

namespace DailyMission
{
    /// <summary>
    /// 挑战活动
    /// </summary>
    public class DailyMissionInfo_1002_Excute_FinalTest : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID => 1002;


        protected override void InitInfo()
        {
            EventCentre.AddListener<PopFinalTestCompleteArgs>(GameEventType.PopFinalTestComplete, (x) => AdProgress());
        }
    }
}
