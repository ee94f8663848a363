/*
 * Mission 1009 adds one each time the excavate game is entered and is eligible for the draw only
 * once that game's feature is unlocked.
 */
using DailyMission;
using UnityEngine;
using Excavate;

namespace DailyMission
{
    /// <summary>
    /// 进入挖掘游戏
    /// </summary>
    public class DailyMissionInfo_1009_Excavate : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID => 1009;



        public override bool IsConditionToActive => Singleton<Excavate.ExcavateGameCtrl>.Instance.IsFuncUnlocked();


        protected override void InitInfo()
        {
            EventCentre.AddListener<OnEnterExcavateGameArgs>(GameEventType.OnEnterExcavateGame, x => this.AdProgress());
        }
    }
}
