/*
 * Mission 1012 adds one per SchoolMasterAddTime event and is eligible for the draw only when the
 * teacher office feature is unlocked.
 */
using DailyMission;

namespace DailyMission
{
    /// <summary>
    /// 拿几个校长的钱
    /// </summary>
    public class DailyMissionInfo_1012_GetSchoolMaster : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID => 1012;
        public override bool IsConditionToActive => Singleton<Teacher.Office.TeacherOfficeCtrl>.Instance.IsFuncUnlocked();


        protected override void InitInfo()
        {
            EventCentre.AddListener<SchoolMasterAddTimeArgs>(GameEventType.SchoolMasterAddTime, (x) =>
            {
                AdProgress();
            });

        }
    }
}
