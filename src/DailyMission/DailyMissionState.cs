/*
 * Holds daily mission progress per mission ID plus today's mission ID list, and wipes them when
 * the day changes. The dictionary is the working copy; Unity serializes the list, so
 * OnAfterDeserialize rebuilds the dictionary from it and OnBeforeSerialize writes it back.
 * CheckPassDay compares the day numbers of the saved stamp and of the current time. On a new day
 * or a zero stamp it restamps and empties everything.
 */
using System;
using System.Collections.Generic;

namespace DailyMission
{
    [Serializable]
    public class DailyMissionState : UnityEngine.ISerializationCallbackReceiver
    {
        public int LastTimeStampRecorded;
        public List<DailyMissionDataBasic> _Datas;
        public Dictionary<int, DailyMissionDataBasic> _DatasDic;
        public List<string> _TodayMissionsID;

        public DailyMissionState()
        {
            _Datas = new List<DailyMissionDataBasic>();
            _DatasDic = new Dictionary<int, DailyMissionDataBasic>();
            _TodayMissionsID = new List<string>();
        }

        public void OnAfterDeserialize() { GameDataBase.List2Dic(_Datas, out _DatasDic); }
        public void OnBeforeSerialize() { GameDataBase.Dic2List(_DatasDic, out _Datas); }

        /// <summary>
        /// 检测每日任务是否要刷新
        /// </summary>
        public bool CheckPassDay()
        {
            // 经过时间戳
            int timeRecorded = TimeHelp.GetStampDay(Singleton<DailyMissionCtrl>.Instance._DailyMissionState.LastTimeStampRecorded);

            // 当前时间
            int timeNow = TimeHelp.GetStampDay(TimeHelp.NowTimeStampTicks);

            // 如果有跨日期需求，或者，从未保存日期
            if (timeNow > timeRecorded || Singleton<DailyMissionCtrl>.Instance._DailyMissionState.LastTimeStampRecorded == 0)
            {
                OnPassDay();
                return true;
            }
            return false;
        }
        private void OnPassDay()
        {
            // 刷新记录时间
            LastTimeStampRecorded = TimeHelp.NowTimeStampTicks;

            // 清空完成度数据
            _DatasDic = new Dictionary<int, DailyMissionDataBasic>();
            _TodayMissionsID = new List<string>();
        }

        /// <summary>
        /// A missing ID gets a fresh zero-count entry stored in the dictionary, so callers never
        /// receive null and repeated calls share one object.
        /// </summary>
        public DailyMissionDataBasic Get(int id)
        {
            DailyMissionDataBasic data;
            if (!_DatasDic.TryGetValue(id, out data))
            {
                data = new DailyMissionDataBasic(id); // 给个机会不去反射，避免迁移数据复数添加
                _DatasDic.Add(id, data);
            }
            return data;
        }
    }
}
