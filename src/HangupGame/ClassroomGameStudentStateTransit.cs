/*
 * Defines the classmate state machine: Normal, Fast and Sleep states, plus a controller that
 * builds the FSM and drives it. Each frame, ClassmateStateController.Update calls Reason and then
 * Act on the current state. Every Act is empty, so all decisions happen in Reason. Normal moves to
 * Fast while the class committee patrols, and after a minimum awake time it randomly moves to
 * Sleep. Fast returns to Normal once the patrol ends, and Sleep asks the Student to wake up, which
 * performs the SleepInterupt transition back to Normal. Entering a state switches the student's
 * visual style to match.
 */
using Character;
using UnityEngine;

namespace HangupGame
{
    public class NormalState : FSMState
    {
        private Student classmate;

        private float sleepLimitMin;
        private float sleepTimer;

        public NormalState(GameObject linkGo) : base(linkGo, StateID.Classmate_Normal)
        {
            classmate = linkGo.GetComponent<Student>();
            // The minimum awake time is SleepLimit[0] plus character bonus 1003, so 10 plus 5
            // gives 15 seconds. It is computed once here, so later bonus changes affect only FSMs
            // built afterwards.
            var constSleepMinLimit = Singleton<LocalConfigsCtrl>.Instance._GameConfig.SleepLimit[0];
            CharacterCtrl.Instance.GetCharacterBonus(1003, out var bonus, 0);
            sleepLimitMin = constSleepMinLimit + bonus;
        }

        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            if (null == classmate)
            {
                return;
            }

            // The timer resets on every entry, so a student who wakes must stay awake for the full
            // minimum again.
            sleepTimer = 0;
            classmate.SwitchStudentStyle(StudentStyle.Normal);
        }


        public override void Act(GameObject player)
        {
        }

        public override void Reason(GameObject player)
        {
            if (ClassCommittee.IsClassCommitteePatroling)
            {
                classmate._FSM.SetTransition(Transition.Classmate_Normal2Fast);
            }
            else
            {
                AutoSleepSimulate();
            }
        }

        private void AutoSleepSimulate()
        {
            sleepTimer += Time.deltaTime;
            if (sleepTimer < sleepLimitMin)
            {
                return;
            }

            // The chance passed is 0.05 × deltaTime, which keeps the rate near 5% per second at
            // any frame rate. Once the minimum has passed, falling asleep takes about twenty
            // seconds on average.
            if (Utility.ProbabilityTool.Simulation(0.05f * Time.deltaTime))
            {
                classmate._FSM.SetTransition(Transition.Classmate_Rand_Normal2Sleep);
            }
        }
    }

    public class FastState : FSMState
    {
        private Student classmate;

        public FastState(GameObject linkGo) : base(linkGo, StateID.Classmate_Fast)
        {
            classmate = linkGo.GetComponent<Student>();
        }

        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            if (null == classmate)
            {
                return;
            }

            classmate.SwitchStudentStyle(StudentStyle.Fast);
        }

        public override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
        }


        public override void Act(GameObject player)
        {
        }

        public override void Reason(GameObject player)
        {
            // Fast state ends on the first frame with no patrol.
            if (!ClassCommittee.IsClassCommitteePatroling)
            {
                classmate._FSM.SetTransition(Transition.Classmate_FastTimeOut);
            }
        }
    }

    public class SleepState : FSMState
    {
        private Student classmate;
        private float sleepTimer;
        private float sleepLimitMax;
        public SleepState(GameObject linkGo) : base(linkGo, StateID.Classmate_Sleep)
        {
            classmate = linkGo.GetComponent<Student>();

            sleepTimer = 0;
            var constSleepMaxLimit = Singleton<LocalConfigsCtrl>.Instance._GameConfig.SleepLimit[1];
            CharacterCtrl.Instance.GetCharacterBonus(1004, out var bonus, 0f);
            // The maximum sleep time is SleepLimit[1] minus character bonus 1004, floored at 0, so
            // 8 minus 3 gives 5 seconds. A result of 0 wakes the student on the next frame.
            sleepLimitMax = Mathf.Max(0, constSleepMaxLimit - bonus);
        }


        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            if (null == classmate)
            {
                return;
            }

            sleepTimer = 0;
            classmate.SwitchStudentStyle(StudentStyle.Sleep);
        }

        public override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
        }

        public override void Act(GameObject player)
        {
        }

        public override void Reason(GameObject player)
        {
            sleepTimer += Time.deltaTime;
            if (sleepTimer > sleepLimitMax || ClassCommittee.IsClassCommitteePatroling)
            {
                // Waking goes through Student.WakeUpStudent rather than SetTransition directly, so
                // the wake-up animation plays when the transition succeeds.
                classmate.WakeUpStudent();
            }
        }
    }

    public class ClassmateStateController
    {
        private FSMSystem characterFsm;
        private GameObject character;

        public ClassmateStateController(GameObject _character)
        {
            character = _character;
            // Update and SetTransition do nothing until Init has built the FSM.
            inited = false;
        }

        public bool inited { get; private set; }


        public StateID GetCurrentStateID()
        {
            // Valid only after Init, because characterFsm is null before then.
            return characterFsm.CurrentStateID;
        }

        public void Init()
        {
            ConstructFSM();
            inited = true;
        }

        public void Update()
        {
            if (!inited)
            {
                return;
            }

            characterFsm.CurrentState.Reason(character);
            characterFsm.CurrentState.Act(character);
        }

        public bool SetTransition(Transition t)
        {
            if (!inited)
            {
                return false;
            }
            // The FSM's result is returned. WakeUpStudent uses it to decide whether to play the
            // wake effect.
            return characterFsm != null && characterFsm.PerformTransition(t);
        }

        private void ConstructFSM()
        {
            var normalState = new NormalState(character);
            normalState.AddTransition(Transition.Classmate_Normal2Fast, StateID.Classmate_Fast);
            normalState.AddTransition(Transition.Classmate_Rand_Normal2Sleep, StateID.Classmate_Sleep);

            var fastState = new FastState(character);
            fastState.AddTransition(Transition.Classmate_FastTimeOut, StateID.Classmate_Normal);

            var sleepState = new SleepState(character);
            sleepState.AddTransition(Transition.Classmate_SleepInterupt, StateID.Classmate_Normal);

            // Normal is the starting state, so a newly built controller always begins in Normal.
            characterFsm = new FSMSystem(StateID.Classmate_Normal, normalState);

            characterFsm.AddState(normalState);
            characterFsm.AddState(fastState);
            characterFsm.AddState(sleepState);
        }
    }
}
