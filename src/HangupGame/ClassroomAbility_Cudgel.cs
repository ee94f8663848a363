/*
 * Ability variant that stays locked until character 1008 has a level above zero, instead of using
 * the student-count rule. Its lock state is rechecked on first-level-up events of characters, not
 * when students are gained.
 */
using UnityEngine;

namespace HangupGame
{
	[RequireComponent(typeof(ClassroomAbilityRender_Cudgel))]
	public class ClassroomAbility_Cudgel : ClassroomAbility
	{
		protected override void RegisteUnlockListener()
		{
			EventCentre.AddListener<OnCharacterLevelUpFirstArgs>(GameEventType.OnCharacterLevelUpFirst, OnCharacterLevelUp);
		}
		protected override void RemoveUnlockListener()
		{
			EventCentre.RemoveListener<OnCharacterLevelUpFirstArgs>(GameEventType.OnCharacterLevelUpFirst, OnCharacterLevelUp);
		}

		private void OnCharacterLevelUp(OnCharacterLevelUpFirstArgs args)
		{
			// Any character's first level-up triggers the check, not only 1008's.
			UpdateLockState();
		}

		protected override void UpdateLockState()
		{
			var ownCharacter = Singleton<Character.CharacterCtrl>.Instance.FindOwnCharacterData("1008");
			// Locked while the owned 1008 record has level zero or below.
			_IsLocked = ownCharacter.Level <= 0;
			_Render.UpdateLockState();
			ToggleGameItemEnable();
		}
	}
}
