/*
 * Schedules this notification for 12:00 on the next day, using GetDelay's default hour with a
 * one-day offset, whenever the app pauses or exits.
 */
using GameNotification;
using UnityEngine;

namespace GameNotification
{
    /// <summary>
    /// 离线24小时
    /// </summary>
    public class Notification_OffLineTooLong24 : NotificationBase
    {
        public override NotificationType _Type => NotificationType.OffLineTooLong24;

        public override string _TopicID => "Notification.501";

        public override string _ContentID => "Notification.502";

        protected override void RegisteNotification()
        {
            int delay = NotificationTool.GetDelay(1);

            SendNotification(delay);
        }
    }
}
