/*
 * Mission 1011 adds one each time offline earnings are collected, ignores the event arguments, and
 * is always eligible.
 */
using DailyMission;
using UnityEngine;

namespace DailyMission
{
    /// <summary>
    /// 领取离线收益
    /// </summary>
    public class DailyMissionInfo_1011_GetOffLineBonus : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID => 1011;


        protected override void InitInfo()
        {
            EventCentre.AddListener<OnGetOffLineBonusArgs>(GameEventType.OnGetOffLineBonus, (x) => AdProgress());

        }
    }
}
