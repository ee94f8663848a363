/*
 * Mission 1003 adds one per character level-up event. It is eligible for the daily draw only when
 * the character feature is unlocked and some character can still level up.
 */
using DailyMission;
using UnityEngine;

namespace DailyMission
{
    public class DailyMissionInfo_1003_Excute_CharacterLvUp : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID => 1003;

        public override bool IsConditionToActive
        {
            get
            {
                //解锁功能并且有任意角色可升级才出现
                if (Singleton<Character.CharacterCtrl>.Instance.IsFuncUnlocked() && Singleton<Character.CharacterCtrl>.Instance.HasSbLevelCanUp())
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Adapts the event's one-argument signature to the parameterless base AdProgress.
        /// </summary>
        public void AdProgress(OnCharacterLevelUpArgs args)
        {
            AdProgress();
        }


        protected override void InitInfo()
        {
            EventCentre.AddListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, AdProgress);
        }
    }
}
