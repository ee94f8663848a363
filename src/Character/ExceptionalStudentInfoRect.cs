/*
 * A list item in a dynamic infinite list that shows one character in one of three styles: locked,
 * unlocked but not yet levelled, or levelable. OnRenderer takes the item's OwnCharacterData and
 * looks up its config in CharacterCtrl. It then points the red point at the config ID and has
 * DisplayChildSwitchTool show child 0, 1 or 2 before filling the matching sub-panel. While
 * enabled, it also listens for character level-up events and redraws with the data it last showed.
 */
using UnityEngine;
using UnityEngine.UI;
using RedPoint;

namespace Character
{
	/// <summary>
	/// 全部，锁定和解锁
	/// </summary>
	public class ExceptionalStudentInfoRect : DynamicInfinityItem
	{
		public ExceptionalStudentInfoRect_Locked LockedState;

		public ExceptionalStudentInfoRect_Unlocked UnlockedState;

		public ExceptionalStudentInfoRect_LevelUp LevelUpState;

		public DisplayChildSwitchTool SwitchStyle;

		public RedPointReceiverMeet _RedPoint;

        private CharacterConfig _CharacterConfig;

        private OwnCharacterData _OwnCharacterData;

        void OnEnable()
        {
            EventCentre.AddListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUP);
        }

        void OnDisable()
        {
            EventCentre.RemoveListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUP);
        }

        /// <summary>
        /// Redraws only once ShowWithData has stored a config, and it reacts to any character's
        /// level-up, not just this item's.
        /// </summary>
        void OnCharacterLevelUP(OnCharacterLevelUpArgs args)
        {
            if (_CharacterConfig != null)
            {
                ShowWithData(_OwnCharacterData);
            }
        }

        protected override void OnRenderer()
        {
            base.OnRenderer();
            var ownChar = (OwnCharacterData)GetData();
            ShowWithData(ownChar);
        }

        public void ShowWithData(OwnCharacterData own)
        {
            CharacterConfig config;
            Singleton<CharacterCtrl>.Instance._CharacterConfigs.CharacterDic.TryGetValue(own.ID, out config);
            _CharacterConfig = config;

            _OwnCharacterData = own;
            _RedPoint._NeedMessage = config.ID;
            _RedPoint.UpdateState();

            // IsUnlock is checked before Level, so a locked character always gets the locked
            // style. An unlocked one at Level -1 or 0 gets the unlocked style, and Level 1 or more
            // gets the level-up style.
            if (!own.IsUnlock)
            {
                // 没+解锁
                SetLockStyle();
                return;
            }

            if (own.Level <= 0)
            {
                // 解锁了 还没有获取额外奖励
                SetUnlockStyle();
                return;
            }


            // 解锁了，可以升级
            SetLevelUpStyle();
            return;


        }


        private void SetLockStyle()
        {
            // The index passed to Display must match the child order: 0 locked, 1 unlocked, 2
            // level-up.
            SwitchStyle.Display(0);
            LockedState.SetStyle(_CharacterConfig);
        }

        private void SetUnlockStyle()
        {
            SwitchStyle.Display(1);
            UnlockedState.SetStyle(_CharacterConfig);
        }

        private void SetLevelUpStyle()
        {
            SwitchStyle.Display(2);
            LevelUpState.SetStyle(_CharacterConfig);
        }
	}
}
