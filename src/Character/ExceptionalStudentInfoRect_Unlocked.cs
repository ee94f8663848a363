/*
 * Fills the style for a character that is unlocked but still at level 0 or below: a full-colour
 * icon, a localized prompt and the level-0 Consume as the price. The button makes the same
 * CharacterCtrl.CharacterLevelUp call as the level-up style. The price turns red when
 * CheckCharacterLevelUpConsume reports the player cannot pay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Character
{
	[Serializable]
	public class ExceptionalStudentInfoRect_Unlocked : ExceptionalStudentInfoRect_Common
	{
		public Transform UnlockIconGrey;

		public Text UnlockPayValue;

		public override void SetStyle(CharacterConfig _CharacterConfig)
		{
			base.SetStyle(_CharacterConfig);
			HeadIcon.color = Color.white;
			Introduction_3.text = "ExStudent.1003".ToLanguage();
			// Uses the level-0 entry as the first purchase; the text is null when no such entry
			// exists.
			UnlockPayValue.text = _CharacterConfig.FindLevelUpData(0)?.Consume;
			Button.onClick.RemoveAllListeners();
			Button.onClick.AddListener(GetCharacter);
			var isEnough = Singleton<CharacterCtrl>.Instance.CheckCharacterLevelUpConsume(_CharacterConfig);
			UnlockPayValue.color = !isEnough ? Color.red : Color.white;
		}

		void GetCharacter()
		{
			Singleton<CharacterCtrl>.Instance.CharacterLevelUp(_CharacterConfig);
		}
	}
}
