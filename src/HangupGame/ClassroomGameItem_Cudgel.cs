/*
 * Cudgel minigame element that also scales its x and y by character 1008's percentage bonus. It
 * refreshes on any character level-up as well as on its item's level-up.
 */
using UnityEngine;

namespace HangupGame
{
	public class ClassroomGameItem_Cudgel : ClassroomGameItem
	{
		protected override void SetCondition()
		{
			base.SetCondition();
			//监控角色升级
			EventCentre.AddListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);
		}
		protected override void RemoveCondition()
		{
			base.RemoveCondition();
			EventCentre.RemoveListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);
		}

		private void OnCharacterLevelUp(OnCharacterLevelUpArgs args)
		{
			UpdateData();
		}
		protected override void UpdateData()
	    {
			base.UpdateData();
			float bonus;
			Singleton<Character.CharacterCtrl>.Instance.GetCharacterBonus(1008, out bonus, 0f);//肯定解锁角色
			// A bonus of 50 gives a factor of 1.5; z stays 1.
			float bonusFactor = bonus * .01f + 1;
			transform.localScale = new Vector3(bonusFactor, bonusFactor, 1);
		}
	}
}
