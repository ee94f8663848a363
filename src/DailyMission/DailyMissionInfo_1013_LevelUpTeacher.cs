/*
 * Mission 1013 adds one per teacher level-up event. It is eligible for the draw only when the
 * teacher office is unlocked and some teacher's level is not yet full.
 */
using DailyMission;
using UnityEngine;

namespace DailyMission
{
    /// <summary>
    /// 教师升级
    /// </summary>
    public class DailyMissionInfo_1013_LevelUpTeacher : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID => 1013;
        public override bool IsConditionToActive
        {
            get
            {
                //解锁功能并且有任意老师可升级才出现
                if (Singleton<Teacher.Office.TeacherOfficeCtrl>.Instance.IsFuncUnlocked() && Singleton<Teacher.TeacherCharacterCtrl>.Instance.HasSbLevelNotFull())
                {
                    return true;
                }
                return false;
            }
        }

        protected override void InitInfo()
        {
            EventCentre.AddListener<OnTeacherLevelUpArgs>(GameEventType.OnTeacherLevelUp, (x) => AdProgress());

        }
    }
}
