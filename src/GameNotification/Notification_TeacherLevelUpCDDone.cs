/*
 * Schedules a notification for when the shortest teacher level-up cooldown ends. The nested class
 * does the same for the longest teacher preparation, using the difference between the two values
 * GetPrepareTime returns. Each one sends nothing when its teacher query returns false.
 */
using GameNotification;
using UnityEngine;

namespace GameNotification
{
    /// <summary>
    /// 老师升级冷却完成
    /// </summary>
    public class Notification_TeacherLevelUpCDDone : NotificationBase
    {
        public override NotificationType _Type => NotificationType.TeacherLevelUpCDDone;

        public override string _TopicID => "Notification.901";

        public override string _ContentID => "Notification.902";

        protected override void RegisteNotification()
        {

            //最小冷却时间
            if (Singleton<Teacher.TeacherCharacterCtrl>.Instance.GetMinLevelUpCd(out int delay))
            {
                SendNotification(delay);
            }
        }

        /// <summary>
        /// 最后备课完成
        /// </summary>
        public class Notification_TeacherPrepareCompleteAll : NotificationBase
        {
            public override NotificationType _Type => NotificationType.TeacherPrepareCompleteAll;

            public override string _TopicID => "Notification.1001";

            public override string _ContentID => "Notification.1002";

            protected override void RegisteNotification()
            {
                //最长备课时间
                if (Singleton<Teacher.TeacherCharacterCtrl>.Instance.GetPreparingTimeLargest(out string id))
                {
                    Singleton<Teacher.TeacherCharacterCtrl>.Instance.GetPrepareTime(id, out System.ValueTuple<int, int> time);
                    // For example, Item1 300 and Item2 900 give a delay of 600.
                    int delay = time.Item2 - time.Item1;
                    SendNotification(delay);
                }
            }
        }
    }
}
