/*
 * Schedules this notification for 12:00 three days ahead, using GetDelay's default hour with a
 * three-day offset, whenever the app pauses or exits.
 */
using GameNotification;
using UnityEngine;

namespace GameNotification
{
    /// <summary>
    /// 离线3天
    /// </summary>
    public class Notification_Offline3Day : NotificationBase
    {


        public override NotificationType _Type => NotificationType.Offline3Day;

        public override string _TopicID => "Notification.601";

        public override string _ContentID => "Notification.602";

        protected override void RegisteNotification()
        {
            int delay = NotificationTool.GetDelay(3);
            SendNotification(delay);
        }
    }
}
