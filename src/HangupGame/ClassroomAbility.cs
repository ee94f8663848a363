/*
 * Drives one upgradeable classroom item chosen by _ItemID. On awake it loads the item's config and
 * level-up cost and hands itself to its render. While enabled, it listens for clicks, per-second
 * ticks, item level-ups and unlock events. A click on an unlocked item asks ClassroomAbilityCtrl
 * to raise its level by the configured step. That item's level-up event refreshes the cost and
 * text, plays an effect, and opens a bonus popup every tenth level. The lock state drives both the
 * lock overlay and whether the matching minigame item is shown.
 */
using GameConfigs;
using UnityEngine;
using UnityEngine.Events;

namespace HangupGame
{
    /// <summary>
    /// 贡献-老师改为能力
    /// </summary>
    [RequireComponent(typeof(ClassroomAbilityRender))]
    public class ClassroomAbility : GameBase
    {
        /// <summary>
        /// Used as the config key, and compared as a string against the itemID of level-up events.
        /// </summary>
        public int _ItemID;
        public UIButton _Button;

        public IClassroomAbilityRender _Render { get; private set; }
        public HangupItemConfig _ItemConfig { get; private set; }
        /// <summary>
        /// Level-up cost as a numeric string, compared through BigDecimal against the player's
        /// learn points.
        /// </summary>
        private string _Consume { get; set; }
        public bool _IsLocked { get; protected set; }

        protected override void OnAwake()
        {
            Init();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            AddListener();
            // Both states are refreshed on enable, because events raised while disabled were not
            // received.
            UpdateConsumeState();
            UpdateLockState();
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            RemoveListener();
        }

        void Init()
        {
            _Render = GetComponent<IClassroomAbilityRender>();
            // Overwrites any inspector value with the button on this object.
            _Button = GetComponent<UIButton>();
            InitItem();
            // Called after InitItem because the render reads _ItemConfig and the item ID while
            // initialising.
            _Render.Init(this);
        }
        void InitItem()
        {
            _ItemConfig = Singleton<LocalConfigsCtrl>.Instance._HangupItemConfigs.Get(_ItemID);
            _Consume = Singleton<ClassroomAbilityCtrl>.Instance.GetItemLvUpConsume(_ItemID);
        }
        void AddListener()
        {
            _Button.onClick.AddListener(OnClickButton);
            EventCentre.AddListener(GameEventType.PerSecond_NoArgs, UpdateConsumeState);
            // Any item's level-up can change the player's learn points, so affordability is
            // rechecked for every item.
            EventCentre.AddListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, OnSomeItemLvUp);
            // Same event again, but this handler reacts only to this item's own level-up.
            EventCentre.AddListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, OnItemLvUp);
            RegisteUnlockListener();
        }
        void RemoveListener()
        {
            _Button.onClick.RemoveListener(OnClickButton);
            EventCentre.RemoveListener(GameEventType.PerSecond_NoArgs, UpdateConsumeState);
            EventCentre.RemoveListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, OnSomeItemLvUp);
            EventCentre.RemoveListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, OnItemLvUp);
            RemoveUnlockListener();
        }
        protected virtual void RegisteUnlockListener()
        {
            EventCentre.AddListener(GameEventType.OnGetStudent_NoArgs, UpdateLockState);
        }
        protected virtual void RemoveUnlockListener()
        {
            EventCentre.RemoveListener(GameEventType.OnGetStudent_NoArgs, UpdateLockState);
        }
        protected virtual void UpdateLockState()
        {
            // Locked while ClassroomAbilityCtrl reports more than zero still needed.
            _IsLocked = Singleton<ClassroomAbilityCtrl>.Instance.ItemUnlockNeed(_ItemID) > 0;
            _Render.UpdateLockState();
            ToggleGameItemEnable();
        }

        protected virtual void OnClickButton()
        {
            if (!_IsLocked)
            {
                // The number of levels gained per click comes from the game config.
                LevelUp(Singleton<LocalConfigsCtrl>.Instance._GameConfig.m_HangupLevelUpTimes);
            }
            else
            {
                _Render.ClickLockedItem();
            }
        }
        bool PayForLevelUp()
        {
            _Consume = Singleton<ClassroomAbilityCtrl>.Instance.GetItemLvUpConsume(_ItemID);
            // Spends learn points by passing the cost with a "-" prefix, so a cost of "1500"
            // becomes "-1500". On failure a message is shown.
            var isSuccess = Singleton<PlayerDataCtrl>.Instance.AppendLearnPoint(_Consume.Insert(0, "-"), false);
            if (!isSuccess)
            {
                UIRoot.Instance.ShowMessageCenter("Msg_HangUpGame_Classroom_ItemLvUpFail_NeedResource".ToLanguage());
            }

            return isSuccess;
        }

        public void LevelUp(int lvUp, bool forceUp = false)
        {
            Singleton<ClassroomAbilityCtrl>.Instance.LevelUp(_ItemID, lvUp, forceUp);
        }


        private void OnItemLvUp(OnItemLvUpArgs args)
        {
            if (args.itemID != _ItemID.ToString())
                return;

            // The cost of the next level is fetched again so the grey-out check uses the new
            // price.
            _Consume = Singleton<ClassroomAbilityCtrl>.Instance.GetItemLvUpConsume(_ItemID);
            //更新素材，播放特效
            _Render.UpdateItemText();
            _Render.PlayLevelUpEffect();

            //播放提示及弹出窗口 - 每隔十级弹
            if (args.itemLv.ToInt(1) % 10 == 0)
            {
                var pop = MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_LvUpBonus>(PopWindowName.Pop_LvUpBonus);
                // The popup is filled from this ability.
                pop.UpdateField(this);
            }
        }
        private void OnSomeItemLvUp(OnItemLvUpArgs args)
        {
            UpdateConsumeState();
        }
        /// <summary>
        /// 每一秒以及升级时调用
        /// </summary>
        private void UpdateConsumeState()
        {
            // The icon is grey when learn points are below the current cost.
            _Render.SetIconGrey(!BigDecimal.
                IsBiggerOrEqualThan(Singleton<PlayerDataCtrl>.Instance.LearnPoint, _Consume));
        }

        #region 小游戏元素绑定
        public void ToggleGameItemEnable()
        {
            // The matching minigame element is looked up by the item ID as a string; if none is
            // found, nothing happens.
            var gameItem = ClassroomGameItemPanel.Find(_ItemID.ToString());
            if (null != gameItem)
            {
                gameItem.ToggleVisible(!_IsLocked);
            }
        }
        #endregion
    }
}
