/*
 * Static screen-switch helpers. Each one runs its switch inside the callback given to
 * UIRoot.ShowTransition, where it usually closes every window and game view before opening the
 * target. The office and hang-up routes check their unlock state first and show a message instead
 * of starting any transition.
 */
using Common;
using GameView;
using ResoureManage;
using UnityEngine;

namespace Utility
{ 
    /// <summary>
    /// 场景跳转工具
    /// </summary>
    public class SceneUtility : MonoBehaviour
    {
        /// <summary>
        /// 关闭流程
        /// </summary>
        private static void CloseAll()
        {
            // Closes windows through WindowManager's argument-free CloseWindow and all views
            // through GameViewManager.
            WindowManager.Instance.CloseWindow();
            MonoSingleton<GameViewManager>.Instance.CloseAll();
        }

        /// <summary>
        /// 方向到达办公室
        /// </summary>
        public static void GotoTeacherOffice()
        {
            if (Singleton<Teacher.Office.TeacherOfficeCtrl>.Instance.IsFuncUnlocked())
            {
                // The transition starts only when the office is unlocked, so a locked player sees
                // the message and the screen stays as it is.
                UIRoot.Instance.ShowTransition(() =>
                {
                    CloseAll();
                    WindowManager.Instance.OpenWindow<Window_TeacherOffice>(WindowName.Window_TeacherOffice);
                });
            }
            else
            {
                Singleton<Teacher.Office.TeacherOfficeCtrl>.Instance.ShowCanNotEnterMsg();
            }
        }

        /// <summary>
        /// 到达挂机游戏
        /// </summary>
        public static void GotoHangUpGameClassroom()
        {
            if (!Singleton<HangUpGame_Classroom_Ctrl>.Instance.IsFuncUnlocked())
            {
                Singleton<HangUpGame_Classroom_Ctrl>.Instance.UnlockFunction_ShowLockedMessage();
                return;
            }
            UIRoot.Instance.ShowTransition(() =>
            {
                CloseAll();
                MonoSingleton<GameViewManager>.Instance.OpenWindow<GameView_HangUp>(GameViewName.GameView_HangUp);
            });
        }

        /// <summary>
        /// 到达章节选项处
        /// </summary>
        public static void GotoChooseLevel(System.Action onOpen = null)
        {
            UIRoot.Instance.ShowTransition(() =>
            {
                CloseAll();
                WindowManager.Instance.OpenWindow<Window_ChooseLevel>(WindowName.Window_ChooseLevel);
                // onOpen runs inside the transition callback, after the window is opened, not when
                // GotoChooseLevel is called.
                onOpen?.Invoke();
            });
        }

        /// <summary>
        /// 到达出题处
        /// </summary>
        public static void GotoRiddle()
        {
            UIRoot.Instance.ShowTransition(() =>
            {
                CloseAll();
                MonoSingleton<GameViewManager>.Instance.OpenWindow<GameView_Riddle>(GameViewName.GameView_Riddle);
            });
        }

        /// <summary>
        /// 到达开始游戏处
        /// </summary>
        public static void GotoEducate(System.Action onOpen = null)
        {
            UIRoot.Instance.ShowTransition(() =>
            {
                // Unlike the other routes this does not call CloseAll, so open windows and views
                // stay open.
                MonoSingleton<GameViewManager>.Instance.OpenWindow<GameView_Educate>(GameViewName.GameView_Educate);
                onOpen?.Invoke();
            });
        }
    }
}
