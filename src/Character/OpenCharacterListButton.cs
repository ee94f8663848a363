/*
 * Wires a UIButton so that clicking it opens the character list through
 * CharacterCtrl.PopCharacterList.
 */
using UnityEngine;

namespace Character
{
	public class OpenCharacterListButton : MonoBehaviour
	{
		public UIButton _Button;

		/// <summary>
		/// Fills _Button from child objects in the editor when it is unset, because Awake uses it
		/// without a null check.
		/// </summary>
		void OnValidate()
		{
			if ( null == _Button )
			{
				_Button = gameObject.GetComponentInChildren<UIButton>();
			}
		}

		void Awake()
		{
			_Button.onClick.AddListener( OnClick );
		}

		void OnClick()
		{
			Singleton<CharacterCtrl>.Instance.PopCharacterList();
		}
	}
}
