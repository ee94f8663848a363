using System;
using UnityEngine;

/// <summary>
/// The game's configs, loaded from Resources/Configs.
/// </summary>
public class LocalConfigsCtrl : BaseCtrl<LocalConfigsCtrl>
{
    public GameConfig _GameConfig;

    protected override void Initialize()
    {
        _GameConfig = Load<GameConfig>("GameConfig");
    }

    protected override void OnGameStart()
    {
    }

    public static T Load<T>(string configName)
    {
        return JsonUtility.FromJson<T>(Resources.Load<TextAsset>($"Configs/{configName}").text);
    }
}

[Serializable]
public class GameConfig
{
    /// <summary>
    /// Cleared levels that unlock each function.
    /// </summary>
    public int UnlockLevel_Classroom;
    public int UnlockLevel_TeacherOffice;
    public int UnlockLevel_Excavate;
    public int UnlockLevel_Character;

    /// <summary>
    /// The offline bonus stops growing after this many minutes.
    /// </summary>
    public int LimitOutlineBonus;
    public int MaxHP;
    /// <summary>
    /// Seconds to recover one HP.
    /// </summary>
    public int HpRecoverSecond;
}

// Namespaces that the game's files import and that hold nothing here.
namespace GameConfigs { }
namespace ResoureManage { }
