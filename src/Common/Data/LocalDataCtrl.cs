/*
 * Holds the live save state, which is a PlayState, a PlayerData and the GameSettings, in fields
 * that other controllers read and change in place. Initialize reads save.json and settings.json
 * from the persistent data path, and it falls back to fresh objects when a file or a section is
 * missing. OnGameStart hooks the app pause and exit events so that both files are written then.
 * SavePlayState and SaveSettings are public so that callers can write after a change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The save: loaded at start (a new game when there is none), saved on change, pause and quit.
/// </summary>
public class LocalDataCtrl : BaseCtrl<LocalDataCtrl>
{
    [Serializable]
    private class SaveFile
    {
        public PlayState PlayState = new PlayState();
        public PlayerData PlayerData = new PlayerData();
    }

    private const string SaveFileName = "save.json";
    private const string SettingsFileName = "settings.json";

    public PlayState _PlayState;
    public PlayerData _PlayerData;
    public GameSettings _GameSettings;

    protected override void Initialize()
    {
        // Each level of fallback covers a different case: a missing file, and a file whose JSON
        // lacks a section.
        var save = Load<SaveFile>(SaveFileName) ?? new SaveFile();
        _PlayState = save.PlayState ?? new PlayState();
        _PlayerData = save.PlayerData ?? new PlayerData();
        _GameSettings = Load<GameSettings>(SettingsFileName) ?? new GameSettings();
    }

    protected override void OnGameStart()
    {
        EventCentre.AddListener<OnAppPauseArgs>(GameEventType.OnAppPause, OnAppPause);
        EventCentre.AddListener(GameEventType.OnAppExit_NoArgs, SaveAll);
    }

    private void OnAppPause(OnAppPauseArgs args)
    {
        // Only the move into pause saves; resuming does nothing.
        if (args.isPause)
            SaveAll();
    }

    private void SaveAll()
    {
        SavePlayState();
        SaveSettings();
    }

    public void SavePlayState()
    {
        // The play state and player data share one file, so each call rewrites both.
        Save(SaveFileName, new SaveFile { PlayState = _PlayState, PlayerData = _PlayerData });
    }

    public void SaveSettings()
    {
        Save(SettingsFileName, _GameSettings);
    }

    private static T Load<T>(string fileName) where T : class
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        // A missing file yields null, and the caller supplies the default.
        return File.Exists(path) ? JsonUtility.FromJson<T>(File.ReadAllText(path)) : null;
    }

    private static void Save(string fileName, object data)
    {
        // Each save overwrites the whole file with indented JSON.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, fileName), JsonUtility.ToJson(data, true));
    }
}

[Serializable]
public class PlayState
{
    public PlayRiddleStates PlayRiddleStates = new PlayRiddleStates();
    public Character.OwnCharacterState OwnCharacterState = new Character.OwnCharacterState();
    public List<Teacher.TeacherState> TeacherStates = new List<Teacher.TeacherState>();
    public Sign.SignRecord SignRecord = new Sign.SignRecord();
    public HangupItemStates HangupItemStates = new HangupItemStates();
    public int TeacherRank;
    /// <summary>
    /// When the class committee's patrol ends (Unix seconds).
    /// </summary>
    public int ClassCommitteeEndStamp;
    public DailyMission.DailyMissionState DailyMissionState = new DailyMission.DailyMissionState();
    public RedPoint.RedPointData RedPointData = new RedPoint.RedPointData();
}

[Serializable]
public class PlayerData
{
    public string LearnPoint = "0";
    public int HP;
    public int StarPoint;
    /// <summary>
    /// When the offline bonus was last taken (Unix seconds).
    /// </summary>
    public int OffLineBonusStamp;
    public List<ClassmateData> studentTotal = new List<ClassmateData>();
}

/// <summary>
/// Cleared levels, by level ID (1000 + level number).
/// </summary>
[Serializable]
public class PlayRiddleStates : ISerializationCallbackReceiver
{
    public List<RiddleState> _List = new List<RiddleState>();
    /// <summary>
    /// JsonUtility does not serialize dictionaries, so _List is the saved form and DataDic is
    /// rebuilt from it. Two entries with the same ID in a loaded _List make ToDictionary throw.
    /// </summary>
    public Dictionary<int, RiddleState> DataDic = new Dictionary<int, RiddleState>();

    public int ClearedCount()
    {
        // This counts only states with at least one clear, not every entry.
        return DataDic.Count(x => x.Value.ClearCount > 0);
    }

    public void OnBeforeSerialize()
    {
        // The list is refreshed from the dictionary just before each serialization, so changes
        // must go to DataDic.
        _List = DataDic.Values.ToList();
    }

    public void OnAfterDeserialize()
    {
        DataDic = _List.ToDictionary(x => x.ID);
    }
}

[Serializable]
public class RiddleState
{
    public int ID;
    public int ClearCount;
}

/// <summary>
/// Key-value settings, saved apart from the play state.
/// </summary>
[Serializable]
public class GameSettings
{
    [Serializable]
    public class Entry
    {
        public string Key;
        public string Value;
    }

    public List<Entry> _Entries = new List<Entry>();

    public string Get(string key)
    {
        // Returns null when the key was never set.
        return _Entries.FirstOrDefault(x => x.Key == key)?.Value;
    }

    public void Set(string key, string value)
    {
        // Set updates the first entry with the key and appends one only when none exists, so a key
        // is stored once.
        var entry = _Entries.FirstOrDefault(x => x.Key == key);
        if (null == entry)
            _Entries.Add(entry = new Entry { Key = key });
        entry.Value = value;
    }
}
