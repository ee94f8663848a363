using System;
using System.Collections.Generic;
using System.Linq;
using Character;
using RedPoint;

namespace Teacher
{
    /// <summary>
    /// The teachers of the teacher office (a part of the game not in this code): their config and
    /// saved state.
    /// </summary>
    public class TeacherCharacterCtrl : BaseCtrl<TeacherCharacterCtrl>
    {
        [Serializable]
        private class TeacherConfigs
        {
            public List<TeacherConfig> teacherConfigs;
        }

        [Serializable]
        public class TeacherConfig
        {
            public string ID;
            public string NameID;
            public string UnlockType;
            public string UnlockValue;
            public int MaxLevel;
        }

        private List<TeacherConfig> _Configs;

        public List<TeacherState> _TeacherStates => Singleton<LocalDataCtrl>.Instance._PlayState.TeacherStates;

        protected override void Initialize()
        {
            _Configs = LocalConfigsCtrl.Load<TeacherConfigs>("Teachers").teacherConfigs;
        }

        protected override void OnGameStart()
        {
        }

        public TeacherState FindState(string id)
        {
            var state = _TeacherStates.Find(x => x.ID == id);
            if (null == state)
                _TeacherStates.Add(state = new TeacherState { ID = id });
            return state;
        }

        /// <summary>
        /// Some teacher who joined is below the max level.
        /// </summary>
        public bool HasSbLevelNotFull()
        {
            return _Configs.Any(x => FindState(x.ID).IsUnlock && FindState(x.ID).Level < x.MaxLevel);
        }

        /// <summary>
        /// The shortest level-up cooldown still running.
        /// </summary>
        public bool GetMinLevelUpCd(out int delaySecond)
        {
            int now = TimeHelp.NowTimeStampTicks;
            var running = _TeacherStates.Where(x => x.LevelUpCdEndStamp > now).ToList();
            delaySecond = running.Count > 0 ? running.Min(x => x.LevelUpCdEndStamp) - now : 0;
            return running.Count > 0;
        }

        /// <summary>
        /// The running preparation that ends last.
        /// </summary>
        public bool GetPreparingTimeLargest(out string teacherID)
        {
            int now = TimeHelp.NowTimeStampTicks;
            var last = _TeacherStates.Where(x => x.PrepareStartStamp + x.PrepareTotalSecond > now)
                .OrderByDescending(x => x.PrepareStartStamp + x.PrepareTotalSecond).FirstOrDefault();
            teacherID = last?.ID;
            return null != last;
        }

        /// <summary>
        /// The preparation's elapsed and total seconds.
        /// </summary>
        public void GetPrepareTime(string teacherID, out (int, int) time)
        {
            var state = FindState(teacherID);
            time = (TimeHelp.NowTimeStampTicks - state.PrepareStartStamp, state.PrepareTotalSecond);
        }

        /// <summary>
        /// A locked teacher whose unlock is met joins, with a red point and a message.
        /// </summary>
        public void CheckUnmakesurePop()
        {
            foreach (var config in _Configs)
            {
                var state = FindState(config.ID);
                if (state.IsUnlock || !CharacterCtrl.IsUnlockMet((CharacterUnlockType)config.UnlockType.ToInt(), config.UnlockValue))
                    continue;
                state.IsUnlock = true;
                Singleton<LocalDataCtrl>.Instance.SavePlayState();
                Singleton<RedPointManager>.Instance._RedPointData.Add(RedPointType.NewCharacter, config.ID);
                UIRoot.Instance.ShowMessageCenter(string.Format("Msg_Teacher_Unlock".ToLanguage(), config.NameID.ToLanguage()));
            }
        }
    }

    [Serializable]
    public class TeacherState
    {
        public string ID;
        public bool IsUnlock;
        public int Level;
        /// <summary>
        /// Unix seconds: the level-up cooldown's end, and the preparation's start.
        /// </summary>
        public int LevelUpCdEndStamp;
        public int PrepareStartStamp;
        public int PrepareTotalSecond;
    }
}
