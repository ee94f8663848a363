/*
 * Schedules an 18:00 reminder for the 7th sign-in day, but only when GetSignDelay reports the
 * sign-in count is right and the time is still ahead.
 */
using GameNotification;
using UnityEngine;

namespace GameNotification
{
    /// <summary>
    /// 7天签到
    /// </summary>
    public class Notification_Sign7 : NotificationBase
    {
        int bonusDay = 7;

        public override NotificationType _Type => NotificationType.Sign7;

        public override string _TopicID => "Notification.401";

        public override string _ContentID => "Notification.402";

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
