using System;
using UnityEngine;
using UnityEngine.UI;
using Utility;

// Windows of parts of the game that are not in this code.
public class Window_TeacherOffice : MonoBehaviour { }
public class GameView_Riddle : BaseGameView { }
public class GameView_Educate : BaseGameView { }
public class Pop_Sign : BasePopWindow { }
public class Pop_Setting : BasePopWindow { }

/// <summary>
/// The level window, one level a page; it opens at the first level not yet cleared.
/// </summary>
public class Window_ChooseLevel : MonoBehaviour
{
    public Text _PageText;

    public int _PageIndex { get; private set; }

    private void OnEnable()
    {
        ShowPage(Singleton<GameView.RiddleCtrl>.Instance.GetLastUnlockLevelID());
    }

    public void ShowPage(int pageIndex)
    {
        _PageIndex = pageIndex;
        _PageText.text = string.Format("ChooseLevel_Page".ToLanguage(), pageIndex - GameView.RiddleCtrl.LevelIDOffset);
    }

    /// <summary>
    /// Goes to the level window, shows that page, then calls onJumped.
    /// </summary>
    public static void JumpToPage(int pageIndex, Action onJumped)
    {
        SceneUtility.GotoChooseLevel(() =>
        {
            WindowManager.Instance.OpenWindow<Window_ChooseLevel>(WindowName.Window_ChooseLevel).ShowPage(pageIndex);
            onJumped?.Invoke();
        });
    }
}
