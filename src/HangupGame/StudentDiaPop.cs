/*
 * Decides when a student's speech bubble appears. Awake reads delays, count limits and lifetimes
 * from the game config. While the student is visible and not asleep, a timer runs to a random
 * delay and SpeakNormal then tries a normal line. Events (class committee added, month test done,
 * entering class) go through SpeakSpecial, which has a probability gate and a higher count limit.
 * Every attempt passes IfAllowShowPop, which checks the global count of shown bubbles, the seat
 * row and whether a neighbour is already speaking.
 */
using System.Linq;
using System.Globalization;
using HangupItem;
using SOLNERIO.Language;
 
using UnityEngine;
using UnityEngine.Assertions;
using Random = UnityEngine.Random;

namespace HangupGame
{
    /// <summary>
    /// 学生文字气泡 -显示逻辑管理
    /// </summary>
    public class StudentDiaPop : GameBase, IStudentDiaPop
    {
        /// <summary>
        /// These defaults are replaced by config values in OnAwake.
        /// </summary>
        private float _DiaPop_RandDelayMin = 3;
        private float _DiaPop_RandDelayMax = 5;
        private int _DiaPop_CountNormal = 3;
        private int _DiaPop_CountSp = 1;
        private float _DiaPopRandShowTimer { get; set; }
        public Student _Student;
        public DialoguePop _DialoguePop;
        private float _DiaPop_RandDelay;
        private float _DiaPop_LifeTimeMin;
        private float _DiaPop_LifeTimeMax;
        [System.Obsolete("dont use", true)] private float _DiaPop_SpeakRandBase; //学生在特定精力下 开始说话概率 validate [0,1]

        private void DiaPopReadConfig()
        {
            var config = Singleton<LocalConfigsCtrl>.Instance._GameConfig;
            // Durations are parsed with the invariant culture, so "3.5" reads the same on any
            // device locale. Missing or malformed values throw here.
            _DiaPop_RandDelayMin = float.Parse(config.DiaPop_RandTimeMin, CultureInfo.InvariantCulture);
            _DiaPop_RandDelayMax = float.Parse(config.DiaPop_RandTimeMax, CultureInfo.InvariantCulture);
            _DiaPop_CountNormal = int.Parse(config.DiaPop_CountNormal);
            _DiaPop_CountSp = int.Parse(config.DiaPop_CountSp);
            _DiaPop_LifeTimeMin = float.Parse(config.DiaPop_LifeTimeMin, CultureInfo.InvariantCulture);
            _DiaPop_LifeTimeMax = float.Parse(config.DiaPop_LifeTimeMax, CultureInfo.InvariantCulture);
        }

        protected override void OnAwake()
        {
            DiaPopReadConfig();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            EventCentre.AddListener(GameEventType.OnAddCmTime_NoArgs, OnClassCommitteeCreated);
            EventCentre.AddListener(GameEventType.MonthTestDone_NoArgs, OnMonthTestDone);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            EventCentre.RemoveListener(GameEventType.OnAddCmTime_NoArgs, OnClassCommitteeCreated);
            EventCentre.RemoveListener(GameEventType.MonthTestDone_NoArgs, OnMonthTestDone);
            ShutUp();
        }

        private void Update()
        {
            if (_Student._IsVisible)
            {
                UpdateDiaPop();
            }
        }


        private void UpdateDiaPop()
        {
            // Sleeping resets the countdown, so after waking the full delay must pass again.
            if (_Student._FSM.GetCurrentStateID() == StateID.Classmate_Sleep)
            {
                _DiaPopRandShowTimer = 0;
                return;
            }

            // The delay starts at 0, so the first visible frame generates one.
            if (_DiaPop_RandDelay <= 0)
            {
                GenNewDiaPopDelay();
            }

            _DiaPopRandShowTimer += Time.deltaTime;
            if (_DiaPopRandShowTimer >= _DiaPop_RandDelay)
            {
                SpeakNormal();
            }
        }

        private void GenNewDiaPopDelay()
        {
            // Half the remaining time of the last shown bubble, from any student, is added. With 4
            // seconds left and a range of 3 to 5, the delay falls between 5 and 7.
            var lastShowTime = DialoguePop._LastShownPop?._ShownTimeLeft / 2 ?? 0;
            _DiaPop_RandDelay = lastShowTime + Random.Range(_DiaPop_RandDelayMin, _DiaPop_RandDelayMax);
        }

        private void OnClassCommitteeCreated()
        {
            SpeakSpecial(StudentDialoguePop.ConditionTypes.ClassCommitteeAlive);
        }

        private void OnMonthTestDone()
        {
            SpeakSpecial(StudentDialoguePop.ConditionTypes.MonthTest);
        }

        private void SpeakNormal()
        {
            if (IfAllowShowPop(_DiaPop_CountNormal))
            {
                //Nor Logic
                this.Speak(StudentDialoguePop.ConditionTypes.Normal);
            }

            // The timer and delay reset whether or not the bubble was allowed.
            _DiaPopRandShowTimer = 0;
            GenNewDiaPopDelay();
        }

        //Sp Logic
        public void SpeakSpecial(StudentDialoguePop.ConditionTypes t)
        {
            // The current bubble closes even if the random check below fails.
            ShutUp();
            //SP LOGIC
            float classmatesCount = Singleton<PlayerDataCtrl>.Instance._PlayerData.studentTotal.Count;
            // The chance is min(0.5, 3/count): 4 students give 0.5 and 30 give 0.1. With 0
            // students, 3/0 is positive infinity in float math, so the chance is 0.5.
            if (!Utility.ProbabilityTool.Simulation(Mathf.Min(0.5f, 3f / classmatesCount)))
            {
                return;
            }

            // Special lines may use _DiaPop_CountSp more bubbles than the normal limit allows.
            if (IfAllowShowPop(_DiaPop_CountNormal + _DiaPop_CountSp))
            {
                this.Speak(t);
            }

            // Only the timer resets here. The pending delay stays the same.
            _DiaPopRandShowTimer = 0;
        }

        public void Speak(StudentDialoguePop.ConditionTypes t)
        {
            // This guard repeats because events can call SpeakSpecial while the student is hidden
            // or paused.
            if (!_Student._IsVisible || IsPaused)
            {
                return;
            }

            string text = Singleton<StudentDialoguePop.StudentDialoguePopCtrl>.Instance.GetDialogue(t);
            float showTime = Random.Range(_DiaPop_LifeTimeMin, _DiaPop_LifeTimeMax);
            _DialoguePop.Play(text, showTime);
        }

        public void ShutUp()
        {
            _DialoguePop.Stop();
        }

        private bool IfAllowShowPop(int limitCount)
        {
            if (DialoguePop.CurrentShownPopCount >= limitCount)
            {
                return false;
            }

            // Students in rows with y of 6 or more are never allowed by this check.
            if (_Student.seatRowColumn.y >= 6)
            {
                return false;
            }

            //if someone has dialogues shows, return
            foreach (var student in Student.GetRoundStudent(_Student))
            {
                if (student._StudentDiaPop._DialoguePop.IsShown)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
