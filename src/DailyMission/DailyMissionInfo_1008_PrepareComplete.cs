/*
 * Mission 1008 adds one per prepare-complete event and is eligible for the draw only when the
 * teacher office feature is unlocked.
 */
using DailyMission;

namespace DailyMission
{
    /// <summary>
    /// 备课完成
    /// </summary>
    public class DailyMissionInfo_1008_PrepareComplete : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID => 1008;
        public override bool IsConditionToActive => Singleton<Teacher.Office.TeacherOfficeCtrl>.Instance.IsFuncUnlocked();


        protected override void InitInfo()
        {
            EventCentre.AddListener<OnPrepareCompleteArgs>(GameEventType.OnPrepareComplete, (x) => AdProgress());
        }
    }

}
