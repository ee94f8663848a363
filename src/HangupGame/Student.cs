/*
 * Represents one classroom seat and the student in it: data, state machine, skin and book
 * production. SetData fills the seat: it hides the default desk, picks a skin by sex, builds a new
 * ClassmateStateController and shows the render. While the student is visible, each frame runs the
 * FSM, adds books at a rate set by the current state, and refreshes the book display. TryGetBook
 * turns a book into learn points, using item 1003's bonus value times the character-1014
 * multiplier. A static dictionary maps seat row and column to students for neighbour lookups.
 */
using System.Collections.Generic;
using System.Globalization;
using Character;
using UnityEngine;
using Random = UnityEngine.Random;
using Vector2 = UnityEngine.Vector2;
 
namespace HangupGame
{
    public class Student : GameBase
    {
        public int seatOrder;
        public Vector2 seatRowColumn;
        public ClassmateData _Data { get; set; }
        public ClassmateStateController _FSM { get; private set; }
        /// <summary>
        /// Visible means the node is active and the FSM exists and is initialised. The node becomes
        /// active in SetData and is cleared while paused.
        /// </summary>
        public bool _IsVisible => _IsActiveNode && _FSM != null && _FSM.inited;
        private bool _IsActiveNode { get; set; }
        public Transform _DefaultDesk;
        public Transform _RenderParent;
        public StudentDiaPop _StudentDiaPop;
        private float _BookTimer { get; set; }
        public IStudentNodeRender _Render { get; private set; }

        public string SkinName { get; set; }
        private float _ExCharMul;
        private GameObject currentSkin;
        private StudentStyle _StudentStateStyle;

        /// <summary>
        /// The static constructor creates one seat dictionary shared by all students.
        /// </summary>
        static Student()
        {
            _SeatDic = new Dictionary<Vector2, Student>();
        }

        protected override void OnAwake()
        {
            // The render is hidden here only if one already exists. Otherwise _Render is assigned
            // later, when a skin is loaded.
            if (_Render != null)
            {
                _Render.ToggleStudentVisible(visible: false);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // The student registers by seat each time it is enabled. A later student with the same
            // seatRowColumn replaces the earlier entry.
            _SeatDic[seatRowColumn] = this;
            // The multiplier is refreshed on enable because level-up events are not received while
            // the student is disabled.
            RefreshExStudentBonus();

            EventCentre.AddListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            EventCentre.RemoveListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);
        }

        private void Update()
        {
            if (_IsVisible)
            {
                _FSM.Update();

                UpdateBook();
                UpdateBookUI();
            }
        }

        public static List<Student> GetRoundStudent(Student searchOriginNode)
        {
            List<Student> result = new List<Student>(8);
            // Each position around the seat within a range of 1 is looked up, and empty seats are
            // skipped.
            foreach (var pos in Utility.Vector2Help.GetRound(searchOriginNode.seatRowColumn, 1))
            {
                Student node = GetStudent(pos);
                if (null != node)
                {
                    result.Add(node);
                }
            }

            return result;
        }

        private static Dictionary<Vector2, Student> _SeatDic;

        public static Student GetStudent(Vector2 rowColumn)
        {
            _SeatDic.TryGetValue(rowColumn, out Student result);
            return result;
        }

        public void SetData(ClassmateData initData)
        {
            // Null data shows the default desk and returns. The previous _Data and FSM are left as
            // they were.
            if (initData == null)
            {
                _DefaultDesk.gameObject.SetActive(true);
                return;
            }

            _DefaultDesk.gameObject.SetActive(false);
            // Passing the same data again does nothing. New data rebuilds the FSM, so the student
            // restarts in Normal state.
            if (_Data != initData)
            {
                _Data = initData;
                ReplaceSkinBySex();


                _FSM = new ClassmateStateController(gameObject);
                _FSM.Init();
                _Render.ToggleStudentVisible(visible: true);
                _IsActiveNode = true;
            }
        }


        //event callback
        public void ActiveStudent()
        {
            _StudentDiaPop.SpeakSpecial(StudentDialoguePop.ConditionTypes.EneterClass);
            UpdateBookUI();
        }

        public void ReplaceSkinBySex()
        {
            string skinName = "Skin_Boy";
            // Sex values other than Boy or Girl keep the default boy skin.
            switch ((StudentSex)_Data.sex)
            {
                case StudentSex.Boy:
                    skinName = "Skin_Boy";
                    break;
                case StudentSex.Girl:
                    skinName = "Skin_Girl";
                    break;
            }

            ReplaceSkinRender(skinName);
        }

        public bool IsSkin(string characterID)
        {
            return $"Skin_{characterID}" == SkinName;
        }

        public void ReplaceSkinByID(string characterID)
        {
            string skinName = $"Skin_{characterID}";
            ReplaceSkinRender(skinName);
        }

        private void ReplaceSkinRender(string skinPrefabName)
        {
            // SkinName is set before loading, and the old skin is destroyed before the new
            // instance takes its place. The stored style is reapplied so the new skin matches the
            // current state.
            SkinName = skinPrefabName;
            GameObject skinPrefab = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>(
                AssetBundleNames.prefabs, skinPrefabName);

            if (null != currentSkin)
            {
                Destroy(currentSkin);
            }

            this.currentSkin = Instantiate(skinPrefab);
            this.currentSkin.transform.SetParent(_RenderParent, false);

            this._Render = currentSkin.GetComponent<IStudentNodeRender>();

            UpdateBookUI();
            
            SwitchStudentStyle(_StudentStateStyle);
        }

        /// called when “idle、find book、sleep“
        public void SwitchStudentStyle(StudentStyle style)
        {
            // The style is stored so that a later skin replacement can reapply it.
            _StudentStateStyle = style;
            _Render.SwitchStudentStyle(style);
        }

        public void TriggerStudentByFinger()
        {
            // A tap wakes the student, pulls one book and closes any speech bubble.
            WakeUpStudent();

            TryGetBook(1);

            _StudentDiaPop.ShutUp();
        }

        public void WakeUpStudent()
        {
            if (null == _FSM)
            {
                return;
            }

            // The wake effect plays only when the FSM accepted the transition.
            if (_FSM.SetTransition(Transition.Classmate_SleepInterupt))
            {
                _Render.PlayWakeUp();
            }
        }

        public bool TryGetBook(int getCount = 1)
        {
            if (null == _Data)
            {
                return false;
            }

            // Only a count above zero is required. With 1 book and getCount 3, the count clamps to
            // 0, and the reward is paid once per call whatever getCount is.
            if (_Data.nowBookNumber > 0)
            {
                ChangeBookNumberByNow(-1 * getCount);

                var bookValue = Singleton<ClassroomAbilityCtrl>.Instance.GetItemBonusValue(1003).lastValue;
                // A lastValue of "100" with a 1014 bonus of 20 gives a multiplier of 1.2 and a
                // reward of "120".
                bookValue = BigDecimal.Mul(bookValue, _ExCharMul.ToString(CultureInfo.InvariantCulture), false);
                Singleton<PlayerDataCtrl>.Instance.AppendLearnPoint(bookValue, false);

                PlayGetBookEffect();
                return true;
            }

            return false;
        }

        private void PlayGetBookEffect()
        {
            var go = PoolManager.Instace.Spawn(PoolLoadType.Hangup_Papers);
            if (null == go)
            {
                return;
            }

            go.transform.SetParent(this._RenderParent, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            // The timer is keyed by the object's hash code and returns the paper effect to the
            // pool after a duration of 2.
            MonoSingleton<TimerManager>.Instance.AddTimer($"{go.GetHashCode()}", 2,
                () => { PoolManager.Instace.UnSpawn(PoolLoadType.Hangup_Papers, go); });
        }

        private void UpdateBook()
        {
            // Production stops while the student holds the configured maximum number of books.
            if (_Data.nowBookNumber >= Singleton<LocalConfigsCtrl>.Instance._GameConfig.MaxBookNumber)
            {
                return;
            }

            //streamline is current
            int streamlineBase = 1;

            var currentStateID = _FSM.GetCurrentStateID();
            // Normal produces at rate 1, Sleep at 0 and Fast at 2 × max(1, (bonus+1) × 0.01),
            // truncated to an int. A bonus of 0 gives 2, a bonus of 149 gives 3 and a bonus of 199
            // gives 4.
            switch (currentStateID)
            {
                case StateID.Classmate_Normal:
                    streamlineBase = 1;
                    break;
                case StateID.Classmate_Sleep:
                    streamlineBase = 0;
                    break;
                case StateID.Classmate_Fast:
                    streamlineBase = 2;
                    CharacterCtrl.Instance.GetCharacterBonus(1006, out float bonus, 0f);
                    streamlineBase = (int) (streamlineBase * Mathf.Max(1, (bonus + 1) * 0.01f));
                    break;
            }

            _BookTimer += Time.deltaTime * streamlineBase;
            if (_BookTimer >= Singleton<StudentCtrl>.Instance.GetBookCreateDelay())
            {
                // The timer resets to 0 on each book, so time beyond the delay is dropped.
                _BookTimer = 0;
                ChangeBookNumberByNow(+1);
            }
        }

        private void ChangeBookNumberByNow(int numberAppend)
        {
            if (null == _Data)
            {
                return;
            }

            var current = _Data.nowBookNumber + numberAppend;
            // The count is clamped to the range 0 to MaxBookNumber.
            current = Mathf.Clamp(current, 0, Singleton<LocalConfigsCtrl>.Instance._GameConfig.MaxBookNumber);
            _Data.nowBookNumber = current;

            UpdateBookUI();
        }

        protected override void OnPauseToggle(bool pause)
        {
            base.OnPauseToggle(pause);
            // Pausing clears the active flag, which makes _IsVisible false and stops the FSM, book
            // production and dialogue updates.
            _IsActiveNode = !pause;
        }

        public void UpdateBookUI()
        {
            if (_Render == null)
            {
                Debug.LogWarning("Null ref Student Render");
                return;
            }

            if (null == _Data)
            {
                Debug.LogWarning("Null Data Student");
                return;
            }

            _Render.SetBookNumber(_Data.nowBookNumber);
        }

        private void OnCharacterLevelUp(OnCharacterLevelUpArgs args)
        {
            // Only character 1014 changes the book reward multiplier.
            if (args.characterConfig.ID == "1014")
            {
                RefreshExStudentBonus();
            }
        }

        private void RefreshExStudentBonus()
        {
            CharacterCtrl.Instance.GetCharacterBonus(1014, out float bonus, 0f);
            // The bonus is a percentage: 20 gives 1.2, and 0 gives 1.
            _ExCharMul = bonus * 0.01f + 1;
        }
    }
}
