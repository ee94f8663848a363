/*
 * Fills the locked style. The head icon is dimmed to half alpha, and Introduction_3 describes the
 * unlock condition chosen by the config's _UnlockType. Only the Level type shows a button; it
 * jumps to the level-selection page for the required level and then closes the character pop-up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Character
{
	[Serializable]
	public class ExceptionalStudentInfoRect_Locked : ExceptionalStudentInfoRect_Common
	{
		public override void SetStyle(CharacterConfig _CharacterConfig)
		{
			base.SetStyle(_CharacterConfig);
			HeadIcon.color = new Color( 1, 1, 1, 0.5f );
			Button.onClick.RemoveAllListeners();

			// For the Level type, UnlockValue is the level number, both shown in the text and
			// parsed on click.
			if (_CharacterConfig._UnlockType == CharacterUnlockType.Level)
			{
				Introduction_3.text = string.Format(
						"UI_PopCharacter_ItemRender_UnlockCondition_Level_Format1".ToLanguage(),
						_CharacterConfig.UnlockValue);
				Button.gameObject.SetActive( true );
				Button.onClick.AddListener( () =>
				{
					int levelIndex;
					if ( int.TryParse( _CharacterConfig.UnlockValue, out levelIndex ) )
					{
						// The page index is the level number plus 1000; for example UnlockValue
						// "12" jumps to 1012.
						const int Offset = 1000;
						int unlockindex = levelIndex + Offset;
						GotoUnlockByLevel( unlockindex );
					}
					else
					{
						Debug.LogError( "Convert levelindex fail " + _CharacterConfig.UnlockValue );
					}
				} );
			}
			else if (_CharacterConfig._UnlockType == CharacterUnlockType.Sign)
			{
				Introduction_3.text = string.Format(
						"UI_PopCharacter_ItemRender_UnlockCondition_Sign_Format1".ToLanguage(),
						_CharacterConfig.UnlockValue);
				// Sign, Fragment and any other type only show text, and their button is hidden.
				Button.gameObject.SetActive(false);
			}
			else if (_CharacterConfig._UnlockType == CharacterUnlockType.Fragment)
			{
				Introduction_3.text = string.Format(
						"UI_PopCharacter_ItemRender_UnlockCondition_Fragment".ToLanguage());
				Button.gameObject.SetActive(false);
			}
			else
			{
				Introduction_3.text = string.Format(
						"UI_PopCharacter_ItemRender_UnlockCondition_Ohter".ToLanguage(),
						_CharacterConfig.UnlockValue);
				Button.gameObject.SetActive(false);
			}
		}

		void GotoUnlockByLevel(int levelIndex)
		{
			// The callback closes the Pop_ExceptionalStudent window when JumpToPage invokes it.
			Window_ChooseLevel.JumpToPage( levelIndex, () =>
			{
				MonoSingleton<PopWindowManager>.Instance.GetWindow<Pop_ExceptionalStudent>(
						PopWindowName.Pop_ExceptionalStudent).Close();
			} );
		}
	}
}
