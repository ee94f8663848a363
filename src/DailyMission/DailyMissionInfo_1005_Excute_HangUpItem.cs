/*
 * Mission 1005 adds one per item level-up event and is eligible for the draw only if some ability
 * can gain enough levels.
 */
using DailyMission;
using HangupGame;

namespace DailyMission
{
    /// <summary>
    /// 物品升级
    /// </summary>
    public class DailyMissionInfo_1005_Excute_HangUpItem : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID => 1005;
        public override bool IsConditionToActive
        {
            get
            {
                // Eligible only if some ability config can rise by at least 5 levels. For example,
                // if every ability reports add = 4, the mission is not drawn.
                var needLv = 5;
                foreach (var item in Singleton<ClassroomAbilityCtrl>.Instance.GetAbilityConfigs())
                {
                    if (Singleton<ClassroomAbilityCtrl>.Instance.CanLevelUpToLimit(item, out int add))
                    {
                        if (add >= needLv)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
        public void AdProgress(OnItemLvUpArgs args)
        {
            AdProgress();
        }


        protected override void InitInfo()
        {
            EventCentre.AddListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, AdProgress);
        }
    }
}
