/*
 * Creates one instance of every NotificationBase subclass by reflection at game start; each
 * instance subscribes itself to app pause and exit. The class also wraps the pop window that asks
 * the player to enable notifications, plus the platform settings and status calls. Its flags are
 * strings stored in game settings, where any non-empty value counts as set. Each setter saves the
 * settings immediately.
 */
using GameNotification;
using UnityEngine;

namespace GameNotification
{
    public class LocalNotificationCtrl : BaseCtrl<LocalNotificationCtrl>
    {
        protected override void Initialize()
        {
        }
        protected override void OnGameStart()
        {
            //通知
            _Notifications = new System.Collections.Generic.List<GameNotification.NotificationBase>();
            // Constructing each instance cancels any pending notification with its ID and
            // registers its listeners.
            Utility.ReflectionHelp.CreateInherit((GameNotification.NotificationBase x) =>
            {
                _Notifications.Add(x);
            });
        }

        System.Collections.Generic.List<GameNotification.NotificationBase> _Notifications = null;


        const string KEY_POP = "LocalNotification_AutoPop";
        const string KEY_IOS_FIRSTPOP = "LocalNotification_IOS_FirstOpen";
        const string KEY_BONUS = "LocalNotification_Bonus";
        /// <summary>
        /// 是否第一次弹窗
        /// </summary>
        public void AutoPopAtFirst()
        {

            // With notifications already enabled, it returns before setting the flag, so the pop
            // can still appear on a later run if they get turned off.
            if (IsOpen())
            {
                return;
            }

            var hasPop = GetAutoPopNotifi();
            if (!hasPop)
            {
                // Passes false to mark the pop as opened automatically; setting the flag right
                // after limits this to one automatic pop.
                OpenNotificationPop(false);
                SetAutoPopNotifi();
            }
        }


        /// <summary>
        /// ios是否首次弹窗
        /// </summary>
        public bool IosFirstPop
        {
            // True only for the exact string "True"; a missing value or "False" reads as false.
            get { return "True" == Singleton<LocalDataCtrl>.Instance._GameSettings.Get(KEY_IOS_FIRSTPOP); }
            set
            {
                Singleton<LocalDataCtrl>.Instance._GameSettings.Set(KEY_IOS_FIRSTPOP, value ? "True" : "False");
                Singleton<LocalDataCtrl>.Instance.SaveSettings();
            }
        }

        public bool GetAutoPopNotifi()
        {
            // Any non-empty value counts as already popped.
            return !string.IsNullOrEmpty(Singleton<LocalDataCtrl>.Instance._GameSettings.Get(KEY_POP));
        }

        public void SetAutoPopNotifi()
        {
            Singleton<LocalDataCtrl>.Instance._GameSettings.Set(KEY_POP, "True");
            Singleton<LocalDataCtrl>.Instance.SaveSettings();
        }




        public bool GetBonusFlag()
        {
            return !string.IsNullOrEmpty(Singleton<LocalDataCtrl>.Instance._GameSettings.Get(KEY_BONUS));
        }

        public void SetBonusFlag()
        {
            Singleton<LocalDataCtrl>.Instance._GameSettings.Set(KEY_BONUS, "True");
            Singleton<LocalDataCtrl>.Instance.SaveSettings();
        }



        /// <summary>
        /// 打开通知界面
        /// </summary>
        public void OpenNotificationPop(bool initiative)
        {
            var pop = MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_LocalNotification>(PopWindowName.Pop_LocalNotification);
            // Tells the pop whether the player opened it or it opened automatically.
            pop._Args.popInitiativeOpen = initiative;
        }

        /// <summary>
        /// 打开设置界面
        /// </summary>
        public void OpenNotification()
        {
            P_SDK.Tools.OpenNotificationSetting();
        }


        public bool IsOpen()
        {
            return P_SDK.Tools.IsNotificationOpen();
        }



        #region method
        public static void SendFakerNotifi()
        {
            LocalNotification.SendTestNotification();
        }

        public static void RmFakerNotifi()
        {
            LocalNotification.CancelNotification(0);
        }
        #endregion
    }
}
