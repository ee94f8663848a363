using System;
using UnityEngine;

/// <summary>
/// The game's configs, loaded from Resources/Configs.
/// </summary>
public class LocalConfigsCtrl : BaseCtrl<LocalConfigsCtrl>
{
    public GameConfig _GameConfig;
    public HangupItemConfigs _HangupItemConfigs;
    public DailyMission.DailyMissionConfigs _DailyMissionConfigs;

    protected override void Initialize()
    {
        _GameConfig = Load<GameConfig>("GameConfig");
        _HangupItemConfigs = Load<HangupItemConfigs>("HangupItems");
        _DailyMissionConfigs = Load<DailyMission.DailyMissionConfigs>("DailyMissions");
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

    public int MaxBookNumber;
    /// <summary>
    /// {min seconds awake before dozing, max seconds asleep}.
    /// </summary>
    public float[] SleepLimit;
    /// <summary>
    /// Levels an ability gains per click.
    /// </summary>
    public int m_HangupLevelUpTimes;
    public string DiaPop_RandTimeMin;
    public string DiaPop_RandTimeMax;
    public string DiaPop_CountNormal;
    public string DiaPop_CountSp;
    public string DiaPop_LifeTimeMin;
    public string DiaPop_LifeTimeMax;
}

// Namespaces that the game's files import and that hold nothing here.
namespace GameConfigs { }
namespace ResoureManage { }
