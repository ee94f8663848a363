/*
 * Shared fields and filling logic for the three item styles. SetStyle stores the config for
 * subclasses and writes the localized name, the first two introductions and the head icon, resized
 * to its sprite. Subclasses call it first and then overwrite texts such as Introduction_2 and
 * Introduction_3.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Character
{
	[Serializable]
	public class ExceptionalStudentInfoRect_Common
	{
		public Text Name;
		public Text Introduction;
		public Text Introduction_2;

		public Text Introduction_3;

		public UIButton Button;

		public Image HeadIcon;

		protected CharacterConfig _CharacterConfig;

		public virtual void SetStyle(CharacterConfig _CharacterConfig)
		{
			this._CharacterConfig = _CharacterConfig;
			Name.text = _CharacterConfig.NameID.ToLanguage();
			Introduction.text = _CharacterConfig.Introduce_1;
			Introduction_2.text = _CharacterConfig.Introduce_2;
			HeadIcon.sprite = Singleton<CharacterCtrl>.Instance.LoadCharIconSprite( _CharacterConfig.ID );
			HeadIcon.SetNativeSize();
		}
	}
}
