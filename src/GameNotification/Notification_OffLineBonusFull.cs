/*
 * Schedules a notification for when offline earnings reach their cap, using the configured limit
 * in minutes minus the seconds already spent offline.
 */
using GameNotification;
using UnityEngine;

namespace GameNotification
{
    /// <summary>
    /// 离线收益溢出提示
    /// </summary>
    public class Notification_OffLineBonusFull : NotificationBase
    {


        public override NotificationType _Type => NotificationType.OffLineBonusFull;

        public override string _TopicID => "Notification.201";

        public override string _ContentID => "Notification.202";

        protected override void RegisteNotification()
        {
            float outLine_time_Into = Singleton<PlayerDataCtrl>.Instance.GetOutLineTimeSecond();
            outLine_time_Into = Mathf.Max(0, outLine_time_Into);
            // For example, a limit of 120 minutes with 3600 seconds offline leaves 7200 - 3600 =
            // 3600 seconds; at or past the limit, nothing is sent.
            int outLine_time_left = Singleton<LocalConfigsCtrl>.Instance._GameConfig.LimitOutlineBonus * 60 - (int)outLine_time_Into;
            if (outLine_time_left > 0)
            {
                SendNotification(outLine_time_left);
            }
        }
    }
}
