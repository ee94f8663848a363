/*
 * Schedules this notification for 12:00 two days ahead, using GetDelay's default hour with a
 * two-day offset, whenever the app pauses or exits.
 */
using GameNotification;
using UnityEngine;

namespace GameNotification
{
    /// <summary>
    /// 离线48小时
    /// </summary>
    public class Notification_OffLineTooLong48 : NotificationBase
    {


        public override NotificationType _Type => NotificationType.OffLineTooLong48;

        public override string _TopicID => "Notification.801";

        public override string _ContentID => "Notification.802";

        protected override void RegisteNotification()
        {
            int delay = NotificationTool.GetDelay(2);

            SendNotification(delay);
        }
    }
}
