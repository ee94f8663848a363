/*
 * Fills the style for an unlocked character at level 1 or more. It reads the saved level from
 * LocalDataCtrl, fetches the LevelData for that level and the next one, and treats a missing next
 * entry as max level. Below max it shows the current and next bonus, the level, a remaining
 * clear-count limit and a cost that turns red when the player cannot pay. At max it hides the
 * button, cost and limit. The button calls CharacterCtrl.CharacterLevelUp and plays the effects on
 * success.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Character
{
	[Serializable]
	public class ExceptionalStudentInfoRect_LevelUp : ExceptionalStudentInfoRect_Common
	{
		public Text LevelUpPayValue;

		public Text Level;

		public Transform Pay;
		public Transform Limit;
		public Text LimitText;

		public Transform LevelUpGrey;

		private OwnCharacterData OwnCharacterData;

		public ParticleSystem LevelUpEffect;

		public Animator LevelUpEffect_Anim;

		public override void SetStyle(CharacterConfig _CharacterConfig)
		{
			base.SetStyle(_CharacterConfig);
			OwnCharacterData = Singleton<LocalDataCtrl>.Instance._PlayState.OwnCharacterState.GetCharacter(_CharacterConfig.ID);
			var data = _CharacterConfig.FindLevelUpData(OwnCharacterData.Level);
			var nextData = _CharacterConfig.FindLevelUpData(OwnCharacterData.Level + 1);
			var isMaxLv = nextData == null;
			HeadIcon.color = Color.white;
			var bonusValue = data.Bonus;
			// Introduce_3 is a format string whose {0} receives the Bonus text; for example
			// "+{0}%" with Bonus "5" gives "+5%".
			string bonusValueStr = string.Format(_CharacterConfig.Introduce_3, bonusValue);
			if (!isMaxLv)
			{
				var nextBonusText = nextData.Bonus;
				string nextBonusValueStr = string.Format(_CharacterConfig.Introduce_3, nextBonusText);
				Introduction_2.text = string.Format("ExStudent.1004".ToLanguage(), bonusValueStr);
				Introduction_3.text = string.Format("ExStudent.1005".ToLanguage(), nextBonusValueStr);
				Level.text = string.Format("ExStudent.1006".ToLanguage(), OwnCharacterData.Level.ToString());
				Button.gameObject.SetActive(true);

				bool isEnough;
				int remainClearCount = Singleton<CharacterCtrl>.Instance.GetLevelUpRemainClearLv(_CharacterConfig);
				// The limit panel shows only for a positive remaining count, though LimitText is
				// written either way.
				bool hasLimit = remainClearCount > 0;
				isEnough = Singleton<CharacterCtrl>.Instance.CheckCharacterLevelUpConsume(_CharacterConfig);
				Limit.gameObject.SetActive(hasLimit);
				LimitText.text = string.Format("ExStudent.1007".ToLanguage(), remainClearCount);
				LevelUpPayValue.color = !isEnough ? Color.red : Color.white;
			}
			else // 满级
			{
				Introduction_2.text = bonusValueStr;
				Introduction_3.text = string.Empty;
				Level.text = "ExStudent.1008".ToLanguage();
				Button.gameObject.SetActive(false);
				Limit.gameObject.SetActive(false);
				LevelUpPayValue.color = Color.white;
			}
			Pay.gameObject.SetActive(!isMaxLv);
			// The cost shown is the current level's Consume, which is the price of reaching the
			// next level; it is null if that entry is missing.
			LevelUpPayValue.text = _CharacterConfig.FindLevelUpData(OwnCharacterData.Level)?.Consume;
			// SetStyle runs on every redraw, so clearing first keeps a single click listener.
			Button.onClick.RemoveAllListeners();
			Button.onClick.AddListener(CharacterLevelUp);
		}

		void CharacterLevelUp()
		{
			// Effects play only when CharacterLevelUp reports success, and each effect is skipped
			// if it is not assigned.
			if (Singleton<CharacterCtrl>.Instance.CharacterLevelUp(_CharacterConfig))
			{
				if (null != LevelUpEffect)
                {
                    LevelUpEffect.Play();
                }
                if (null != LevelUpEffect_Anim)
                {
                    LevelUpEffect_Anim.Play("Play", 0, 0);
                }
			}
		}
	}
}
