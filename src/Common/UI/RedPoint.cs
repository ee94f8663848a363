/*
 * Tracks red point badges as saved items of type and message, each with a checked flag.
 * RedPointManager adds a mission item when a progress update shows the mission ready but not yet
 * complete, and it checks the item when the mission completes. Receivers show their badge while an
 * unchecked item matches their type and message. Checked items are removed from the list on the
 * next save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RedPoint
{
    public enum RedPointType
    {
        MissionComplete,
        NewCharacter,
    }

    [Serializable]
    public class RedPointArgs
    {
        public string _Message;
        public bool _HasCheck;
    }

    [Serializable]
    public class RedPointItem
    {
        public RedPointType _Type;
        public RedPointArgs _Args;
    }

    /// <summary>
    /// Saved in the play state; a checked point is dropped when it is saved.
    /// </summary>
    [Serializable]
    public class RedPointData : ISerializationCallbackReceiver
    {
        [SerializeField]
        private List<RedPointItem> _Items = new List<RedPointItem>();

        public List<RedPointItem> Find(RedPointType type)
        {
            return _Items.Where(x => x._Type == type).ToList();
        }

        public void Add(RedPointType type, string message)
        {
            // Add does not remove duplicates; callers test HasUnchecked first.
            _Items.Add(new RedPointItem { _Type = type, _Args = new RedPointArgs { _Message = message } });
        }

        public void Check(RedPointType type, string message)
        {
            // Every matching item is checked, including duplicates.
            foreach (var item in Find(type).Where(x => x._Args._Message == message))
                item._Args._HasCheck = true;
        }

        public bool HasUnchecked(RedPointType type, string message)
        {
            return Find(type).Any(x => !x._Args._HasCheck && x._Args._Message == message);
        }

        /// <summary>
        /// The removal changes the live list, so checked items are also gone from memory after any
        /// save.
        /// </summary>
        public void OnBeforeSerialize() => _Items.RemoveAll(x => x._Args._HasCheck);
        public void OnAfterDeserialize() { }
    }

    /// <summary>
    /// The red points; a mission's shows from when it reaches its need until it is collected.
    /// </summary>
    public class RedPointManager : BaseCtrl<RedPointManager>
    {
        public RedPointData _RedPointData => Singleton<LocalDataCtrl>.Instance._PlayState.RedPointData;

        protected override void Initialize()
        {
        }

        protected override void OnGameStart()
        {
            EventCentre.AddListener<OnMissionProgressUpdateArgs>(GameEventType.OnMissionProgressUpdate, x =>
            {
                string id = x._Info._Config.ID;
                // The point is added once per ready period. A later update does not add a second
                // one while an unchecked one exists, and a completed mission gets none.
                if (x._Info.CheckMissionProgress() && !x._Info._MissionProgress.IsComplete && !_RedPointData.HasUnchecked(RedPointType.MissionComplete, id))
                    _RedPointData.Add(RedPointType.MissionComplete, id);
            });
            EventCentre.AddListener<OnMissionCompleteArgs>(GameEventType.OnMissionComplete, x =>
                _RedPointData.Check(RedPointType.MissionComplete, x._Info._Config.ID));
        }
    }

    /// <summary>
    /// Shows its badge while an unchecked red point with its message exists.
    /// </summary>
    public class RedPointReceiverMeet : MonoBehaviour
    {
        public RedPointType _Type;
        public string _NeedMessage;
        public Transform _Badge;

        public void UpdateState()
        {
            // The badge changes only when UpdateState is called; it does not watch the data.
            _Badge.gameObject.SetActive(Singleton<RedPointManager>.Instance._RedPointData.HasUnchecked(_Type, _NeedMessage));
        }
    }

    public class RedPointReceiverSimple : RedPointReceiverMeet
    {
        public void SetMessage(string message)
        {
            _NeedMessage = message;
            // The badge is refreshed at once for the new message.
            UpdateState();
        }
    }
}
