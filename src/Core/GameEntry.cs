/*
 * Turns Unity's callbacks on one scene object into game-wide steps: Awake fixes the controller
 * list and runs the two start passes over it, Start runs the first notification pop, Update turns
 * frame time and the local date into broadcasts, and the app callbacks become EventCentre events
 * that listeners such as GameBase pick up.
 */
using UnityEngine;

/// <summary>
/// The start: the first object of the scene. Creates the controllers, configs and data first,
/// calls every Initialize, then every OnGameStart; sends the per-second and day-change events and
/// passes on the app's pause and quit.
/// </summary>
public class GameEntry : MonoBehaviour
{
    /// <summary>
    /// The array order is the order of both passes, so every controller may rely in OnGameStart on
    /// all controllers having run Initialize.
    /// </summary>
    private IGameCtrl[] _Ctrls;
    private float _SecondTimer;
    private int _Day;

    private void Awake()
    {
        // Reading each Instance creates the controller on first use, so all of them exist before
        // any Initialize runs.
        _Ctrls = new IGameCtrl[]
        {
            Singleton<LocalConfigsCtrl>.Instance,
            Singleton<LocalDataCtrl>.Instance,
            Singleton<PlayerDataCtrl>.Instance,
            Singleton<GameView.RiddleCtrl>.Instance,
            Singleton<Sign.SignCtrl>.Instance,
            Singleton<Character.CharacterCtrl>.Instance,
            Singleton<Teacher.TeacherCharacterCtrl>.Instance,
            Singleton<HangupGame.ClassroomAbilityCtrl>.Instance,
            Singleton<HangupGame.StudentCtrl>.Instance,
            Singleton<RedPoint.RedPointManager>.Instance,
            Singleton<DailyMission.DailyMissionCtrl>.Instance,
            Singleton<GameNotification.LocalNotificationCtrl>.Instance,
        };
        foreach (var ctrl in _Ctrls)
            ctrl.Initialize();
        foreach (var ctrl in _Ctrls)
            ctrl.OnGameStart();
        // Taken after the controllers start, so the first Update compares against today and does
        // not broadcast a day change.
        _Day = TimeHelp.GetStampDay(TimeHelp.NowTimeStampTicks);
    }

    private void Start()
    {
        // Start comes after this object's Awake, so the controllers are already initialized and
        // started when the first pop runs.
        Singleton<GameNotification.LocalNotificationCtrl>.Instance.AutoPopAtFirst();
    }

    private void Update()
    {
        _SecondTimer += Time.deltaTime;
        // A loop rather than an if: a 2.3 s frame broadcasts twice and keeps 0.3 s for the next
        // frame, so the broadcasts keep pace with scaled game time.
        while (_SecondTimer >= 1f)
        {
            _SecondTimer -= 1f;
            EventCentre.Broadcast(GameEventType.PerSecond_NoArgs);
        }

        int day = TimeHelp.GetStampDay(TimeHelp.NowTimeStampTicks);
        // Compared with != rather than >, so a clock moved back across midnight also broadcasts
        // once and the stored day follows it.
        if (day != _Day)
        {
            _Day = day;
            EventCentre.Broadcast(GameEventType.OnPassDayInGame_NoArgs);
        }
    }

    private void OnApplicationPause(bool pause)
    {
        EventCentre.Broadcast(GameEventType.OnAppPause, new OnAppPauseArgs { isPause = pause });
    }

    private void OnApplicationQuit()
    {
        EventCentre.Broadcast(GameEventType.OnAppExit_NoArgs);
    }
}
