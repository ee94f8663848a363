/*
 * Runs a repeating countdown for character "1017" and plays a full-screen effect each time it
 * reaches zero, but only while the hang-up classroom window is open. Char_1017_Skill owns a
 * FullScreenHarvest. It passes the cooldown to it when enabled and whenever that character levels
 * up, and ticks its timer on every unpaused frame. The static Instance lets the cooldown bar read
 * the timer. FullScreenHarvest does not count until its first SetCD call, which also starts the
 * timer at the full cooldown.
 */
using DG.Tweening;
using GameConfigs;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HangupGame
{
    /// <summary>
    /// 每隔一段冷却时间（随等级变化），触发全屏技能效果
    /// </summary>
    public class Char_1017_Skill : GameBase
    {
        /// <summary>
        /// Read in OnAwake to build the skill callback, so it must be assigned by then.
        /// </summary>
        public Char_1017_Skill_Effect _Effect;
        const string _CharacterID = "1017";
        /// <summary>
        /// Cached on the first successful lookup; stays null, and is looked up again on each
        /// refresh, until the owned-character dictionary has "1017".
        /// </summary>
        private Character.OwnCharacterData _State;        

        public static Char_1017_Skill Instance { get; private set; }
        public bool _IsSkillActive { get; private set; } = false;
        public FullScreenHarvest _Skill { get;  private set; }
        protected override void OnAwake()
        {
            // The effect's PlayEffect becomes the callback fired whenever the countdown expires;
            // the skill starts inactive until RefreshState finds a levelled character.
            _Skill = new FullScreenHarvest(_Effect.PlayEffect);
            _Skill.SetSkillActive(false);
            Instance = this;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            RefreshState();
            // Level-ups change the bonus that sets the cooldown, so the state is refreshed on each
            // one.
            EventCentre.AddListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            EventCentre.RemoveListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);
        }

        private void OnCharacterLevelUp(OnCharacterLevelUpArgs args)
        {
            // Level-ups of other characters are ignored.
            if (args.characterConfig.ID != _CharacterID)
                return;
            RefreshState();
        }

        private void RefreshState()
        {
            if (_State == null)
                _State = Singleton<Character.CharacterCtrl>.Instance._PlayerCharacterData._DicCharacters.TryGetDicValue(_CharacterID);
            // If the character is not owned yet, nothing changes and _IsSkillActive keeps its
            // previous value.
            if (_State == null)
                return;

            // A level of zero or below counts as not unlocked.
            if (_State.Level <= 0)
            {
                _Skill.SetSkillActive(false);
                _IsSkillActive = false;
            }
            else
            {
                _IsSkillActive = true;
                ReloadData();
            }
        }
        private void ReloadData()
        {
            _Skill.SetSkillActive(_IsSkillActive);
            float cooldown = 0;
            // The bonus of character 1017 is used directly as the cooldown, in seconds, because
            // UpdateTimer subtracts Time.deltaTime from it.
            Singleton<Character.CharacterCtrl>.Instance.GetCharacterBonus(1017, out cooldown, -1f);
            // Only the first SetCD seeds the timer, so a later level-up changes the full length
            // but lets the current countdown run on.
            _Skill.SetCD(cooldown);
        }


        private void OnDestroy()
        {
            // Removes the student listener that the FullScreenHarvest constructor added.
            _Skill.Release();
        }

        private void Update()
        {
            // The countdown is frozen while the game is paused.
            if (IsPaused)
                return;
            _Skill.UpdateTimer();
        }
    }

    /// <summary>
    /// Countdown that invokes a callback when it expires, provided the hang-up window exists, is
    /// open and has active students.
    /// </summary>
    public class FullScreenHarvest
    {
        public bool _IsActive { get; private set; }
        public bool _Inited { get; private set; }

        /// <summary>
        /// Callback supplied by the owner; it is invoked only from HandleSkill.
        /// </summary>
        private Action _OnHandleSkill;
        private GameView_HangUp _Window;
        private List<Student> _Students;
        /// <summary>
        /// Full cooldown length; the timer is reset to this on every expiry.
        /// </summary>
        private float _MaxCD;
        private float _Timer;

        public FullScreenHarvest(Action onHandleSkill)
        {
            _OnHandleSkill = onHandleSkill;
            // Tries to cache the window at once, then retries whenever a student is gained.
            Init();
        }

        void Init()
        {
            InitIfNeed();
            EventCentre.AddListener(GameEventType.OnGetStudent_NoArgs, OnGetStudent);
        }
        void OnGetStudent()
        {
            InitIfNeed();
        }
        /// <summary>
        /// Stops listening; called when the owning component is destroyed.
        /// </summary>
        public void Release()
        {
            EventCentre.RemoveListener(GameEventType.OnGetStudent_NoArgs, OnGetStudent);
        }
        /// <summary>
        /// The window is cached once found, but the student list is fetched again on every call.
        /// Returns false when there is no window or no active students.
        /// </summary>
        bool InitIfNeed()
        {
            if (null == _Window)
            {
                _Window = MonoSingleton<GameViewManager>.Instance.GetWindow<GameView_HangUp>(GameViewName.GameView_HangUp);
            }
            if (null == _Window)
                return false;
            _Students = _Window.GetActiveStudents();
            if (null == _Students || _Students.Count == 0)
                return false;
            return true;
        }
        public void SetCD(float cd)
        {
            _MaxCD = cd;
            // A cooldown of zero or less leaves the active flag unchanged.
            if (_MaxCD > 0)
                SetSkillActive(true);
            if (!_Inited)
            {
                _Inited = true;
                _Timer = _MaxCD;
            }
        }

        public void SetSkillActive(bool isActive)
        {
            _IsActive = isActive;
        }

        //总是冷却中
        public float GetTimeRemain()
        {
            return _Timer;
        }

        /// <summary>
        /// Fraction of the cooldown left, for example 3 s of 10 gives 0.3. If _MaxCD is 0, float
        /// division gives Infinity or NaN instead of throwing.
        /// </summary>
        public float GetPercentCD()
        {
            return GetTimeRemain() / _MaxCD;
        }

        public void HandleSkill()
        {
            // With no window or no students the trigger is skipped; the timer has already been
            // reset, so it is not retried.
            if (!InitIfNeed())
                return;
            // A closed window also skips the effect for this cycle.
            if (_Window.IsOpen)
                _OnHandleSkill?.Invoke();
        }

        public void UpdateTimer()
        {
            if (!_Inited)
                return;

            _Timer -= Time.deltaTime;

            // An overshoot is dropped instead of carried over. With max 10, timer 0.01 and
            // deltaTime 0.02 the timer reaches -0.01 and resets to 10, so there is at most one
            // trigger per frame.
            if (_Timer <= 0)
            {
                _Timer = _MaxCD;
                HandleSkill();
            }
        }
    }
}
