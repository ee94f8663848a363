/*
 * Models one daily mission whose progress record and config are looked up from the mission
 * controller by the mission's config ID. Subclasses register game-event listeners in InitInfo,
 * which Init runs once, and those listeners raise progress through AdProgress or SetProgress. Each
 * progress change saves play state and broadcasts a progress update. SetComplete marks the record
 * complete once the count reaches _NeedValue, then broadcasts OnMissionComplete, which the
 * controller turns into a reward.
 */
using DailyMission;
using UnityEngine;

namespace DailyMission
{




    public abstract class BaseDailyMissionInfo : IDailyMissionInfo
    {
        public bool _Inited { get; private set; }

        /// <summary>
        /// Looked up again on every access rather than cached, so it always reflects the record
        /// currently held in the saved state for this ID.
        /// </summary>
        public DailyMissionDataBasic _MissionProgress => Singleton<DailyMissionCtrl>.Instance._DailyMissionState.Get(this.GetMissionConfigID);
        public DailyMissionConfig _Config => Singleton<DailyMissionCtrl>.Instance.GetConfig(this.GetMissionConfigID);
        public abstract int GetMissionConfigID { get; }



        /// <summary>
        /// Parsed from the config string on every read; int.Parse throws if NeedValue is empty or
        /// not numeric.
        /// </summary>
        public virtual int _NeedValue { get => _Config.NeedValue_Int; }




        /// <summary>
        /// 触发任务条件
        /// </summary>
        protected abstract void InitInfo();

        protected BaseDailyMissionInfo()
        {
        }
        public void Init()
        {
            // The controller calls Init each time it rebuilds today's list (at start and on every
            // in-game day pass), and this guard keeps listeners from being added twice.
            if (!_Inited)
            {
                _Inited = true;
                InitInfo();
            }
        }
        /// <summary>
        /// 重置当前进度
        /// </summary>
        public virtual void ResetLocalMissionState()
        {
            _MissionProgress.Reset();
        }


        public virtual bool CheckMissionProgress()
        {
            return _MissionProgress.CurrentCount >= _NeedValue;
        }
        public virtual void AdProgress()
        {
            // There is no cap, so the count can exceed _NeedValue. For example, with a need of 3,
            // a count of 3 becomes 4.
            SetProgress(_MissionProgress.CurrentCount + 1);
        }
        public virtual void SetProgress(int count)
        {
            this._MissionProgress.CurrentCount = count;
            // Saved before the broadcast, so listeners react to progress that is already
            // persisted.
            Singleton<LocalDataCtrl>.Instance.SavePlayState();
            EventCentre.Broadcast(GameEventType.OnMissionProgressUpdate, new OnMissionProgressUpdateArgs(this));
        }

        /// <summary>
        /// 收取完成
        /// </summary>
        public void SetComplete()
        {
            // With NeedValue 5 and a count of 5 or more, the mission completes once; a second call
            // only shows the "already done" message.
            if (CheckMissionProgress())
            {
                if (!_MissionProgress.IsComplete)
                {
                    _MissionProgress.IsComplete = true;
                    EventCentre.Broadcast(GameEventType.OnMissionComplete, new OnMissionCompleteArgs(this));
                }
                else
                {
                    UIRoot.Instance.ShowMessageCenter("任务已经完成");
                }

            }
            else
            {
                UIRoot.Instance.ShowMessageCenter("任务尚未完成");
            }
        }

        /// <summary>
        /// 满足当前系统条件，达到任务触发条件
        /// </summary>
        public virtual bool IsConditionToActive => true;
    }
}
