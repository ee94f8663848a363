/*
 * Render for the cudgel ability, whose lock depends on character 1008. It shows fixed lock text,
 * and when clicked while locked it shows a message with that character's localized name.
 */
using TMPro;

namespace HangupGame
{
	/// <summary>
	/// 路障打击，解锁角色后开启
	/// </summary>
	public class ClassroomAbilityRender_Cudgel : ClassroomAbilityRender
	{
		public override void UpdateLockState()
		{
			_LockText.text = "3日签到解锁";
			_LockShow.gameObject.SetActive(_IsLocked);
		}

		public override void ClickLockedItem()
		{
			var characterName = Singleton<Character.CharacterCtrl>.Instance.FindConfig("1008").NameID.ToLanguage();
			UIRoot.Instance.ShowMessageCenter(string.Format("解锁角色 {0} 后可开启", characterName));
		}
	}
}
