/*
 * Defines one local notification identified by _NotifyID, which defaults to the integer value of
 * _Type. On construction it cancels any pending notification with that ID and subscribes to app
 * pause and exit. Pausing or exiting schedules the notification through the subclass's
 * RegisteNotification, and resuming cancels it. NotificationTool computes delays in seconds to a
 * given hour a set number of days ahead, and decides whether a sign-in reminder applies.
 */
using GameNotification;
using UnityEngine;

namespace GameNotification
{
    public abstract class NotificationBase
    {
        public NotificationBase()
        {
            // _NotifyID and its _Type are overridden properties, so the subclass's ID is used even
            // though this runs in the base constructor.
            Init();
        }




        void Init()
        {
            CancelNotification();
            //进入/离开游戏
            EventCentre.AddListener<OnAppPauseArgs>(GameEventType.OnAppPause, OnAppPause);
            EventCentre.AddListener(GameEventType.OnAppExit_NoArgs, OnAppExit);
        }
        protected virtual void OnAppPause(OnAppPauseArgs args)
        {
            if (args.isPause)
            {
                RegisteNotification();
            }
            else
            {
                // Returning to the game removes the pending notification so it does not fire
                // during play.
                CancelNotification();
            }
        }
        protected virtual void OnAppExit()
        {
            RegisteNotification();
        }

        protected virtual void SendNotification(int timeDelay)
        {
            var title = _TopicID.ToLanguage();
            var content = _ContentID.ToLanguage();
            LocalNotification.SendNotification(_NotifyID, timeDelay, title, content);
        }
        protected void CancelNotification()
        {
            LocalNotification.CancelNotification(this._NotifyID);
        }
        /// <summary>
        /// 注册通知
        /// </summary>
        protected abstract void RegisteNotification();

        public abstract NotificationType _Type { get; }
        /// <summary>
        /// The enum value is the ID, so two notification types with the same underlying value would
        /// cancel and replace each other.
        /// </summary>
        public virtual int _NotifyID { get { return (int)this._Type; } }
        public abstract string _TopicID { get; }
        public abstract string _ContentID { get; }
    }
    public class NotificationTool
    {
        /// <summary>
        /// 获取签到的倒计时,bonusDay是连续签到天数
        /// bool:是否可以添加
        /// </summary>
        public static bool GetSignDelay(int bonusDay, out int delayS)
        {
            delayS = 0;
            int offset = 0;
            var signRecord = Singleton<Sign.SignCtrl>.Instance.signRecord._SignData;
            int signCount = signRecord.Count;
            // Example: bonusDay 3 with 2 sign records gives tomorrow at 18:00; 3 records and
            // HasSign false gives today at 18:00 if it is not yet past; any other count schedules
            // nothing.
            if (signCount == bonusDay - 1)
            {
                // One sign-in short means the bonus day comes tomorrow, so the reminder targets
                // the next day.
                offset = 1;
            }
            else if (signCount == bonusDay)
            {
                offset = 0;
                // On the bonus day itself, no reminder is needed once today's sign-in is done.
                if (Singleton<Sign.SignCtrl>.Instance.HasSign())
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            delayS = GetDelay(offset, 18);
            // A time already passed gives zero or a negative delay, and no notification is
            // scheduled.
            return delayS > 0;
        }
        /// <summary>
        /// 获取到达下次时间的倒计时
        /// </summary>
        /// <param name="hour">几点时间推送</param>
        public static int GetDelay(int dayOffset, int hour = 12)
        {
            // Stays -1 if building the date throws, for example from an out-of-range hour.
            int delaySecond = -1;

            System.DateTime now = default;
            System.DateTime noticeTime = default;
            try
            {
                now = TimeHelp.NowDateTime;
                //计算提醒时间到当前时间的秒数
                noticeTime = new System.DateTime(now.Year, now.Month, now.Day, hour, 0, 0,System.DateTimeKind.Utc);
                noticeTime = noticeTime.AddDays(dayOffset);
                delaySecond = (int)(noticeTime - now).TotalSeconds;
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
                Debug.Log($"Error:now={now},noticeTime={noticeTime},offset={dayOffset}");
            }
            return delaySecond;
        }
    }
}
