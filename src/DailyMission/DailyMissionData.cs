/*
 * Collects mission-side data helpers, the doubled-reward popup, the argument objects broadcast
 * with mission events, and a lazily loaded list of collectable item configs. List2Dic and Dic2List
 * convert between serialized lists and ID-keyed dictionaries. The popup clears its double flag
 * each time it is enabled, sets it only from a watched rewarded video, and fires the listeners
 * queued for one opening when it closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace DailyMission
{
    [Serializable]
    public class GameDataBase
    {
        public int ID;

        public static void List2Dic<T>(List<T> list, out Dictionary<int, T> dic) where T : GameDataBase
        {
            // A null list gives an empty dictionary; two entries with the same ID make
            // ToDictionary throw.
            dic = (list ?? new List<T>()).ToDictionary(x => x.ID);
        }

        public static void Dic2List<T>(Dictionary<int, T> dic, out List<T> list) where T : GameDataBase
        {
            // The list follows the dictionary's enumeration order, not ID order.
            list = dic.Values.ToList();
        }
    }

    public interface IDailyMissionInfo
    {
    }

    /// <summary>
    /// A done mission's reward, doubled when the player watched the video before closing it.
    /// </summary>
    public class Pop_MissionBonusDouble : BasePopWindow
    {
        public string _MessageAD_ID;
        public MissionRectRender_Bonus _MissionRect = new MissionRectRender_Bonus();
        public UnityEvent onCloseDoOnce = new UnityEvent();
        public bool _IsDouble;
        public UIButton _DoubleButton;

        protected override void Awake()
        {
            base.Awake();
            // Added once in Awake; every click shows a video, and only a watched result sets the
            // flag, so a skipped video leaves it as it was.
            _DoubleButton.onClick.AddListener(() => RewardedVideo.Show(_MessageAD_ID, watched =>
            {
                if (watched)
                    _IsDouble = true;
            }));
        }

        private void OnEnable()
        {
            // Reset on every enable, so a reopened window starts without the double.
            _IsDouble = false;
        }

        public override void Close()
        {
            base.Close();
            // A fresh event is swapped in before invoking, so each listener runs for one close
            // only, and any listener added during the invoke lands on the new event.
            var onClose = onCloseDoOnce;
            onCloseDoOnce = new UnityEvent();
            onClose.Invoke();
        }
    }
}

public class OnMissionCompleteArgs
{
    public DailyMission.BaseDailyMissionInfo _Info;

    public OnMissionCompleteArgs(DailyMission.BaseDailyMissionInfo info)
    {
        _Info = info;
    }
}

public class OnMissionProgressUpdateArgs
{
    public DailyMission.BaseDailyMissionInfo _Info;

    public OnMissionProgressUpdateArgs(DailyMission.BaseDailyMissionInfo info)
    {
        _Info = info;
    }
}

// The events of parts of the game not in this code.
public class OnAddItemFragArgs
{
    public string _ItemID;
}

public class OnEnterExcavateGameArgs { }
public class OnGetOffLineBonusArgs { }
public class OnPrepareCompleteArgs { }
public class OnTeacherLevelUpArgs { }
public class PopFinalTestCompleteArgs { }
public class SchoolMasterAddTimeArgs { }

namespace ItemSystem
{
    /// <summary>
    /// The items whose fragments can be collected (a part of the game not in this code).
    /// </summary>
    public class CollectableItemsCtrl : Singleton<CollectableItemsCtrl>
    {
        [Serializable]
        private class CollectableItemConfigs
        {
            public List<CollectableItemConfig> items;
        }

        [Serializable]
        public class CollectableItemConfig
        {
            public string ID;
            public bool IsCollectAble;
        }

        private List<CollectableItemConfig> _Configs;

        public CollectableItemConfig FindConfig(string itemID)
        {
            // Loaded on the first call and cached; an unknown ID makes Find return null.
            if (null == _Configs)
                _Configs = LocalConfigsCtrl.Load<CollectableItemConfigs>("CollectableItems").items;
            return _Configs.Find(x => x.ID == itemID);
        }
    }
}

namespace DetestTime { }
namespace TimeSystem { }
