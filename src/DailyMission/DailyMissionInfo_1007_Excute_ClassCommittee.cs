/*
 * Mission 1007 adds one per OnAddCmTimeFromPop_NoArgs event and is always eligible for the draw.
 */
using DailyMission;

namespace DailyMission
{
    /// <summary>
    /// 加课完成
    /// </summary>
    public class DailyMissionInfo_1007_Excute_ClassCommittee : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID => 1007;


        protected override void InitInfo()
        {
            EventCentre.AddListener(GameEventType.OnAddCmTimeFromPop_NoArgs, AdProgress);
        }
    }
}
