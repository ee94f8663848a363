/*
 * Schedules the HP-full notification for the number of seconds until HP refills, and skips it when
 * that number is zero or less.
 */
using GameNotification;
using UnityEngine;

namespace GameNotification
{
    /// <summary>
    /// HP回复满提示
    /// </summary>
    public class Notification_HpRecoverFull : NotificationBase
    {
        public override NotificationType _Type => NotificationType.HpRecoverFull;

        public override string _TopicID => "Notification.101";

        public override string _ContentID => "Notification.102";

        protected override void RegisteNotification()
        {
            int delay = HPHelper.GetFullHpNeedSecond();
            // A negative result is clamped to 0 and then skipped by the check below.
            delay = Mathf.Max(0, delay);
            if (delay > 0)
            {
                SendNotification(delay);
            }
        }
    }
}
