/*
 * Mission 1010 adds one per item-fragment event and is eligible for the draw only once the teacher
 * office feature is unlocked.
 */
using DailyMission;
using UnityEngine;

namespace DailyMission
{
    /// <summary>
    /// 收集物品碎片
    /// </summary>
    public class DailyMissionInfo_1010_CollectItemFrag : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID => 1010;
        public override bool IsConditionToActive => Singleton<Teacher.Office.TeacherOfficeCtrl>.Instance.IsFuncUnlocked();


        protected override void InitInfo()
        {
            EventCentre.AddListener<OnAddItemFragArgs>(GameEventType.OnAddItemFrag, (x) =>
            {

                var config = Singleton<ItemSystem.CollectableItemsCtrl>.Instance.FindConfig(x._ItemID);

                // Counts only fragments whose item config is found and marked collectable; an
                // unknown item ID is ignored.
                if (config != null && config.IsCollectAble)
                {
                    AdProgress();
                }
            });
        }
    }
}
