/*
 * Makes a function available once the number of cleared levels reaches a threshold that each
 * subclass reads from GameConfig. The count is checked live against the saved level states on
 * every call. The locked message formats the threshold and the localized function name.
 */
using UnityEngine;

/// <summary>
/// A function that opens once enough levels are cleared.
/// </summary>
public abstract class FunctionUnlockCtrl
{
    protected abstract int UnlockLevel { get; }

    protected abstract string FunctionNameID { get; }

    public bool IsFuncUnlocked()
    {
        // This compares the count of cleared levels, not the highest level ID. Example: a
        // threshold of 3 opens after any three distinct levels are cleared.
        return Singleton<LocalDataCtrl>.Instance._PlayState.PlayRiddleStates.ClearedCount() >= UnlockLevel;
    }

    /// <summary>
    /// Names the level that unlocks it.
    /// </summary>
    public void ShowLockedMessage()
    {
        // The format receives the level count as {0} and the localized function name as {1}.
        UIRoot.Instance.ShowMessageCenter(string.Format("Msg_FunctionLocked".ToLanguage(), UnlockLevel, FunctionNameID.ToLanguage()));
    }
}

public class HangUpGame_Classroom_Ctrl : FunctionUnlockCtrl
{
    /// <summary>
    /// The threshold is read from config on each access, not cached.
    /// </summary>
    protected override int UnlockLevel => Singleton<LocalConfigsCtrl>.Instance._GameConfig.UnlockLevel_Classroom;
    protected override string FunctionNameID => "Function_Classroom";

    public void UnlockFunction_ShowLockedMessage()
    {
        ShowLockedMessage();
    }
}

namespace Teacher.Office
{
    public class TeacherOfficeCtrl : FunctionUnlockCtrl
    {
        protected override int UnlockLevel => Singleton<LocalConfigsCtrl>.Instance._GameConfig.UnlockLevel_TeacherOffice;
        protected override string FunctionNameID => "Function_TeacherOffice";

        public void ShowCanNotEnterMsg()
        {
            ShowLockedMessage();
        }
    }
}

namespace Excavate
{
    public class ExcavateGameCtrl : FunctionUnlockCtrl
    {
        protected override int UnlockLevel => Singleton<LocalConfigsCtrl>.Instance._GameConfig.UnlockLevel_Excavate;
        protected override string FunctionNameID => "Function_Excavate";
    }
}
