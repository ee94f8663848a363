/*
 * Wires a UIButton so that clicking it loads the hang-up game classroom scene through
 * SceneUtility.
 */
using UnityEngine;
using Utility;

namespace HangupGame.Classroom
{
	public class EnterClassroomButton : MonoBehaviour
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
			EnterHangUpGame();
		}

		void EnterHangUpGame()
		{
			SceneUtility.GotoHangUpGameClassroom();
		}
	}
}
