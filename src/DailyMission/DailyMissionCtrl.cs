/*
 * Runs the daily mission system. At game start it creates one object per BaseDailyMissionInfo
 * subclass by reflection, keyed by config ID as a string. It regenerates today's mission IDs on a
 * day change or when none are stored, then builds the executing list from those IDs and Inits each
 * mission. An in-game day pass repeats that regeneration. It also listens for mission completion
 * and pays the HP and star rewards, doubled when the player accepts the double offer in a pop
 * window.
 */
using DailyMission;
using System.Collections.Generic;
using RedPoint;
using System.Linq;
using UnityEngine.Events;
using System.Text;
using Emoji;

namespace DailyMission
{
    public class DailyMissionCtrl : BaseCtrl<DailyMissionCtrl>
    {
        /// <summary>
        /// Keys are config IDs as strings (for example "1001"), matching the values stored in
        /// _TodayMissionsID.
        /// </summary>
        public Dictionary<string, BaseDailyMissionInfo> _DailyMissionsPool { get; private set; } = new Dictionary<string, BaseDailyMissionInfo>();
        public DailyMissionConfigs _DailyMissionConfigs
        {
            get => Singleton<LocalConfigsCtrl>.Instance._DailyMissionConfigs;
        }
        public DailyMissionState _DailyMissionState
        {
            get => Singleton<LocalDataCtrl>.Instance._PlayState.DailyMissionState;
        }

        public List<BaseDailyMissionInfo> _ExcutingDailyMissions { get; private set; } = new List<BaseDailyMissionInfo>();


        /// <summary>
        /// Linear search comparing string IDs; returns null when no config row has this ID.
        /// </summary>
        public DailyMissionConfig GetConfig(int id)
        {
            string strID = id.ToString();
            return _DailyMissionConfigs.dailyMissionConfigs.FirstOrDefault(x => x.ID == strID);
        }

        protected override void Initialize()
        {
        }

        protected override void OnGameStart()
        {
            //事件
            EventCentre.AddListener<OnMissionCompleteArgs>(GameEventType.OnMissionComplete, OnMissionComplete);
            //游戏内过天的时候，使每日任务重置，只有游戏内跨天才有效
            EventCentre.AddListener(GameEventType.OnPassDayInGame_NoArgs, OnPassDayInGame);
            //加载任务的配置:默认有
            Utility.ReflectionHelp.CreateInherit<BaseDailyMissionInfo>((x) =>
            {
                // Dictionary.Add throws if two subclasses report the same config ID.
                _DailyMissionsPool.Add(x.GetMissionConfigID.ToString(), x);
            });

            //如果重置,则生成任务
            if (CheckMissionIfReset())
            {
                // Regeneration runs before building instances, so GenNowMissionsByID below reads
                // the freshly stored ID list.
                ReGenerationMissionID();
            }

            GenNowMissionsByID();
        }

        private void OnPassDayInGame()
        {
            // The timestamp is written into the same state object that ReGenerationMissionID saves
            // right after.
            _DailyMissionState.LastTimeStampRecorded = TimeHelp.NowTimeStampTicks;
            ReGenerationMissionID();
            GenNowMissionsByID();
        }

        /// <summary>
        /// 检查是否跨天
        /// </summary>
        public bool CheckMissionIfReset()
        {
            // A null or empty stored list also forces a reset, as happens when no missions have
            // been generated yet.
            bool needReset = _DailyMissionState.CheckPassDay();


            //重置
            if (_DailyMissionState._TodayMissionsID == null || _DailyMissionState._TodayMissionsID.Count == 0)
            {
                needReset = true;
            }
            return needReset;
        }


        /// <summary>
        /// 重置每日任务，重新生成
        /// </summary>
        public void ReGenerationMissionID()
        {
            //重置所有
            ResetAllMissions();
            _DailyMissionState._TodayMissionsID = GenNewMissionsByRandom();
            //保存
            Singleton<LocalDataCtrl>.Instance.SavePlayState();
        }


        private void ResetAllMissions()
        {
            //完成普通任务
            foreach (var item in Singleton<RedPointManager>.Instance._RedPointData.Find(RedPointType.MissionComplete))
            {
                // Marks every existing mission-complete red point as checked before today's
                // missions are replaced.
                item._Args._HasCheck = true;
            }

            // Resets the progress of every pooled mission, not only the ones executing today.
            foreach (var item in _DailyMissionsPool.ToArray())
            {
                item.Value.ResetLocalMissionState();
            }
        }

        private BaseDailyMissionInfo FindMissionClass(string missionID)
        {
            return _DailyMissionsPool.TryGetDicValue(missionID);
        }

        /// <summary>
        /// 随机生成一些任务
        /// </summary>
        /// <returns></returns>
        private List<string> GenNewMissionsByRandom()
        {
            // 1001 is left out of the draw because it always goes first in the result.
            List<KeyValuePair<string, BaseDailyMissionInfo>> conditionMeetMissions = _DailyMissionsPool
                .Where(x => x.Key != "1001" && x.Value.IsConditionToActive).ToList();
            // Draws up to 6 more missions. With only 4 eligible missions, the result holds 5 IDs:
            // "1001" plus the 4.
            var freeDaily = 6;
            List<string> newIDs = new List<string>() { "1001" };
            for (int i = 0; i < freeDaily; i++)
            {
                if (conditionMeetMissions.Count == 0)
                {
                    break;
                }
                // Unity's int Random.Range excludes its upper bound, so the index is always valid.
                var take = conditionMeetMissions[UnityEngine.Random.Range(0, conditionMeetMissions.Count)];
                var value = take.Value;
                // Removing the drawn entry keeps the same mission from being picked twice.
                conditionMeetMissions.Remove(take);
                newIDs.Add(value.GetMissionConfigID.ToString());
            }
            return newIDs;
        }

        /// <summary>
        /// 根据ID生成实例
        /// </summary>
        private void GenNowMissionsByID()
        {
            GenNowMissionsByID(_DailyMissionState._TodayMissionsID);
        }

        private void GenNowMissionsByID(List<string> missionIDs)
        {


            if (missionIDs == null || missionIDs.Count == 0)
            {
                return;
            }
            // The missions are reused from the pool, so their progress records and listeners carry
            // over; only the list itself is new.
            _ExcutingDailyMissions = new List<BaseDailyMissionInfo>();
            BaseDailyMissionInfo mission = null;
            //加一个每日任务完成情况
            if (!missionIDs.Contains("1001"))
            {
                // This mutates the stored state list itself, so "1001" is persisted by the save
                // below.
                missionIDs.Add("1001");
            }
            for (int i = 0; i < missionIDs.Count; i++)
            {
                mission = FindMissionClass(missionIDs[i]);
                _ExcutingDailyMissions.Add(mission);
                mission.Init();
            }
            //保存
            Singleton<LocalDataCtrl>.Instance.SavePlayState();
        }


        public BaseDailyMissionInfo GetMissionInfo(string id)
        {
            return _DailyMissionsPool.TryGetDicValue(id);
        }


        void OnMissionComplete(OnMissionCompleteArgs args)
        {
            UnityAction<bool> callback_doubleHandle = (doubleBonus) =>
            {
                // For example, BonusHP 10 and BonusStar 0 with doubling accepted grants 20 HP and
                // no stars, and the message shows only the heart part.
                int multiple = doubleBonus ? 2 : 1;
                int getHp = args._Info._Config.BonusHP_Int * multiple;
                int getSPt = args._Info._Config.BonusStar_Int * multiple;
                StringBuilder str = new StringBuilder();
                if (getHp > 0)
                {
                    Singleton<PlayerDataCtrl>.Instance.AppendHp(getHp);
                    str.Append($"[{EmojiID.HeartPoint}]+{getHp}");
                }
                if (getSPt > 0)
                {
                    Singleton<PlayerDataCtrl>.Instance.AppendStarPoint(getSPt);
                    str.Append($"[{EmojiID.StarPoint}]+{getSPt}");
                }
                UIRoot.Instance.ShowMessageCenter(str.ToString());
                //默认所有加成在这里处理了
            };
            // When doubling is allowed, the reward is paid only when the pop closes, with its
            // _IsDouble choice deciding the multiplier.
            if (args._Info._Config.CanDouble_Bool)
            {
                var pop = MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_MissionBonusDouble>(PopWindowName.Pop_MissionBonusDouble);
                pop._MessageAD_ID = args._Info._Config.AliasID;
                pop._MissionRect.SetBonus(args._Info._Config);
                pop.onCloseDoOnce.AddListener(() =>
                {
                    callback_doubleHandle.Invoke(pop._IsDouble);
                });

                //关闭标签，防止提示事件弹出问题
                MonoSingleton<PopWindowManager>.Instance.GetWindow<Pop_Mission>(PopWindowName.Pop_Mission).Close();
            }
            else
            {
                callback_doubleHandle.Invoke(false);
            }

        }
    }
}
