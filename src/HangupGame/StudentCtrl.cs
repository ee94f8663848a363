/*
 * Keeps the classroom student roster, capped at 36, and the notebook timing. Students are added
 * one at a time. A batch is added when more riddle stages have been cleared than there are
 * students and the player accepts the retrieve popup. While the classroom is closed, seconds build
 * up in _StudentBookBonusTimer; on entering, they become notebooks for every student. The book
 * delay comes from item 1002's bonus and is shortened by character 1012's percentage bonus.
 * _NextBookBonusFullTimer counts down to an estimate of when notebooks are full, recomputed on
 * game start and classroom exit.
 */
using UnityEngine;
using HangupGame;
using GameConfigs;
using System.Linq;
using System.Globalization;

namespace HangupGame
{
	/// <summary>
	/// 游玩过关打怪得到的学生数据
	/// </summary>
	public class StudentCtrl : BaseCtrl<StudentCtrl>
	{
		/// <summary>
		/// Roster size recorded at initialisation and after a retrieval.
		/// </summary>
		public int _StudentNumberLastCheck = 0;

		public PlayerData _PlayerData => Singleton<LocalDataCtrl>.Instance._PlayerData;
		public PlayState _PlayState => Singleton<LocalDataCtrl>.Instance._PlayState;
		public int GetBookNumberLimit { get { return Singleton<LocalConfigsCtrl>.Instance._GameConfig.MaxBookNumber; } }
		/// <summary>
		/// Seconds per notebook before the character multiplier, taken from item 1002.
		/// </summary>
		private float bookCreateDelay;

		public float _StudentBookBonusTimer
		{
			get;
			private set;
		}
		public bool _IsFullBookNowEstimate { get { return _NextBookBonusFullTimer <= 0; } }
		/// <summary>
		/// Starts at int.MaxValue so the full flag stays false until CalculateNextBookFullTime
		/// first runs.
		/// </summary>
		public int _NextBookBonusFullTimer = int.MaxValue;
		public bool _IsClassroomOpening { get; private set; }
		private float characterMulCatch = 1.0f;

		public float GetBookCreateDelay() 
		{
			// For example, a delay of 10 with a 1012 bonus of 20 gives 10 × 0.8 = 8 seconds.
			return bookCreateDelay * characterMulCatch;
		}

		protected override void Initialize()
		{
			_StudentNumberLastCheck = Singleton<LocalDataCtrl>.Instance._PlayerData.studentTotal.Count;
			HandleCharacterBonus();
			HandleBookDelay();
			EventCentre.AddListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, OnLvUp);
			EventCentre.AddListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);
			EventCentre.AddListener(GameEventType.PerSecond_NoArgs, Persecond);
		}

		protected override void OnGameStart()
		{
			CalculateNextBookFullTime();
		}

		void Persecond()
		{
			// Time builds up only while the classroom is closed; OnEnterClassroom converts it into
			// books.
			if (!_IsClassroomOpening)
			{
				_StudentBookBonusTimer += 1f;
				_NextBookBonusFullTimer -= 1;
			}
		}

		private void OnLvUp(OnItemLvUpArgs args)
		{
			// Only item 1002's level changes the book delay.
			if (args.itemID == "1002")
			{
				HandleBookDelay();
			}
		}
		private void OnCharacterLevelUp(OnCharacterLevelUpArgs args)
		{
			if(args.characterConfig.ID == "1012")
			{
				HandleCharacterBonus();
			}
		}
		private void HandleBookDelay()
		{
			bookCreateDelay = float.Parse(Singleton<ClassroomAbilityCtrl>.Instance.GetItemBonusValue(1002).lastValue, CultureInfo.InvariantCulture);
			// The delay is kept at one frame's deltaTime or more, so it stays positive.
			bookCreateDelay = Mathf.Max(Time.deltaTime, bookCreateDelay);

		}
		void HandleCharacterBonus()
		{
			float bonus;
			Singleton<Character.CharacterCtrl>.Instance.GetCharacterBonus(1012, out bonus, 0f);
			// A bonus of 25 gives a multiplier of 0.75.
			characterMulCatch = 1f - (bonus * 0.01f);
		}
		public bool AddStudent()
		{
			return AddStudent(null, true);
		}
		public bool AddStudent(ClassmateData student, bool showMessage)
		{

			if (_PlayerData.studentTotal.Count >= 36)//班级学生上限36
				return false;

			if (null == student)
			{
				// Random.Range with ints excludes the upper bound, so sex is 0 or 1.
				student = new ClassmateData()
				{
					sex = UnityEngine.Random.Range(0, 2),
				};
			}

			if (showMessage)
				UIRoot.Instance.ShowMessage_Student("1");
			_PlayerData.studentTotal.Add(student);
			
			// Listeners such as FullScreenHarvest and the ability lock checks react to this
			// broadcast.
			EventCentre.Broadcast(GameEventType.OnGetStudent_NoArgs);
			
			return true;
		}
		public void FindLoseStudent()
		{
			//获取真实，检测数量
			//检测当前关卡怪物实际完成通关数量 -> 可打败后解锁学员
			var dic = _PlayState.PlayRiddleStates.DataDic;
			if (null == dic)
				return;
			// Counts riddle stages cleared at least once.
			var targetValue = dic.Where(x => x.Value.ClearCount > 0).Count();

			var studentNumber = _PlayerData.studentTotal.Count;
			var actualCount = Mathf.Clamp(targetValue, 0, 36);
			if (studentNumber < actualCount)
			{
				Debug.LogWarning($"学生数量异常,{studentNumber} {targetValue},{actualCount}");
				int need = actualCount - studentNumber;
				if (need <= 0)//当然，需要大于0才激活
					return;
				var pop = MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_StudentRetrieve>(PopWindowName.Pop_StudentRetrieve);
				// Old listeners are removed so reopening the popup does not stack retrieve
				// actions.
				pop._Retrieve.onClick.RemoveAllListeners();
				pop._Retrieve.onClick.AddListener(()=> 
				{
					pop.Close();
					UIRoot.Instance.ShowTransition(()=> 
					{
						MonoSingleton<GameViewManager>.Instance.CloseWindow(GameViewName.GameView_HangUp);
						WindowManager.Instance.OpenWindow<Window_ChooseLevel>(WindowName.Window_ChooseLevel);
						// Runs inside the transition callback, after the hang-up view is closed
						// and level selection is opened.
						FindBackStudent(true, need);
					});
				});
			}
		}
		private bool FindBackStudent(bool showMessage, int appendNumber)
		{
			// Limited to the room left, so 30 students and a need of 10 add 6.
			appendNumber = Mathf.Clamp(appendNumber, 0, 36 - _PlayerData.studentTotal.Count);
			appendNumber = Mathf.Clamp(appendNumber, 0, 36);//班级学生上限36
			for (int i = 0; i < appendNumber; i++)
			{
				ClassmateData data = new ClassmateData()
				{
					sex = UnityEngine.Random.Range(0, 2),
				};
				_PlayerData.studentTotal.Add(data);
			}
			if (showMessage)
				UIRoot.Instance.ShowMessage_Student(appendNumber.ToString());

			Singleton<StudentCtrl>.Instance._StudentNumberLastCheck = _PlayerData.studentTotal.Count;
			EventCentre.Broadcast(GameEventType.OnGetStudent_NoArgs);

			return true;
		}


		#region 笔记本 积攒
		public void AddBookByPassTime(int passTimeSecond)
		{
			var delay = GetBookCreateDelay();
			var bookNumberLimit = GetBookNumberLimit;
			// With 100 s passed and a delay of 8: 12.5 is clamped to the limit, then floored to
			// 12.
			var appendCount = Mathf.FloorToInt(Mathf.Clamp(passTimeSecond / delay, 0, bookNumberLimit));
			if (appendCount > 0)
			{
				var total = _PlayerData.studentTotal;
				for (int i = 0; i < total.Count; i++)
				{
					var student = total[i];
					// Each student's count is capped at the book limit.
					student.nowBookNumber = Mathf.Clamp(appendCount + student.nowBookNumber, 0, bookNumberLimit);
				}
			}
		}
		#endregion
		#region 笔记本逻辑时间计算 -> 需要独立监控关卡的计时
		public int GetNowBookFullNeedTime() 
		{
			// The delay is truncated to an int first, so a limit of 20 with a delay of 8.7 gives
			// 20 × 8 = 160.
			return GetBookNumberLimit * ((int)GetBookCreateDelay()); 
		}
		public void OnEnterClassroom()
		{
			_IsClassroomOpening = true;
			if (_StudentBookBonusTimer > 0)
			{
				// The timer is reset after conversion so the same time is not counted twice.
				AddBookByPassTime((int)_StudentBookBonusTimer);
				_StudentBookBonusTimer = 0;
			}
		}
		public void OnExitClassroom()
		{
			_IsClassroomOpening = false;
			CalculateNextBookFullTime();
		}
		void CalculateNextBookFullTime()
		{
			int extendWarnTime = 30;
			// The estimate is never shorter than 30 seconds.
			_NextBookBonusFullTimer = Mathf.Max(extendWarnTime, GetNowBookFullNeedTime());
		}
		#endregion
	}
}
