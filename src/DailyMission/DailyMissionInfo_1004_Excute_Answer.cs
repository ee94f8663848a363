/*
 * Mission 1004 adds one per OnGetAnswerBonus_NoArgs event and is always eligible for the daily
 * draw.
 */
using DailyMission;

namespace DailyMission
{
    /// <summary>
    /// 回答完成
    /// </summary>
    public class DailyMissionInfo_1004_Excute_Answer : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID => 1004;


        protected override void InitInfo()
        {
            EventCentre.AddListener(GameEventType.OnGetAnswerBonus_NoArgs, AdProgress);
        }
    }

}
