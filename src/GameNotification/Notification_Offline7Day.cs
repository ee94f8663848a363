/*
 * Schedules this notification for 12:00 seven days ahead, using GetDelay's default hour with a
 * seven-day offset, whenever the app pauses or exits.
 */
using GameNotification;
using UnityEngine;

namespace GameNotification
{
    /// <summary>
    /// 离线7天
    /// </summary>
    public class Notification_Offline7Day : NotificationBase
    {
        public override NotificationType _Type => NotificationType.Offline7Day;

        public override string _TopicID => "Notification.701";

        public override string _ContentID => "Notification.702";

        protected override void RegisteNotification()
        {
            int delay = NotificationTool.GetDelay(7);

            SendNotification(delay);
        }
    }
}
