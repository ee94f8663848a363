/*
 * Schedules an 18:00 reminder for the 3rd sign-in day, but only when GetSignDelay reports the
 * sign-in count is right and the time is still ahead.
 */
using GameNotification;
using UnityEngine;

namespace GameNotification
{
    /// <summary>
    /// 3天签到
    /// </summary>
    public class Notification_Sign3 : NotificationBase
    {
        int bonusDay = 3;

        public override NotificationType _Type => NotificationType.Sign3;

        public override string _TopicID => "Notification.301";

        public override string _ContentID => "Notification.302";

        protected override void RegisteNotification()
        {
            // When GetSignDelay returns false, nothing is sent, and the resume handler has already
            // cleared any earlier reminder.
            if(GameNotification.NotificationTool.GetSignDelay(bonusDay,out var delay))
            {
                SendNotification(delay);
            }
        }
    }
}
