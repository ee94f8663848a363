/*
 * Each frame while active, asks both CharacterCtrl and TeacherCharacterCtrl to check for pending
 * new-character pop-ups.
 */
using UnityEngine;

namespace Character
{
	public class NewCharacterPopListener : MonoBehaviour
	{
		void Update()
		{
			Singleton<CharacterCtrl>.Instance.CheckUnmakesurePop();
			Singleton<Teacher.TeacherCharacterCtrl>.Instance.CheckUnmakesurePop();
		}
	}
}
