/*
 * Mission 1014 adds one per MonthTestDone_NoArgs event and is always eligible.
 */
using DailyMission;

namespace DailyMission
{
    public class DailyMissionInfo_1014_MonthTest : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID => 1014;

        protected override void InitInfo()
        {
            EventCentre.AddListener(GameEventType.MonthTestDone_NoArgs, AdProgress);
        }
    }
}
