/*
 * Renders a student skin: it toggles the person object, shows one child per style, shows as many
 * book children as the student holds, and plays the wake-up animation.
 */
using Character;
using UnityEngine;

namespace HangupGame
{
    public class StudentNodeRender : MonoBehaviour, IStudentNodeRender
    {
        public Transform peroson;

        [SerializeField] private DisplayChildSwitchTool _SwitchStateStyle;

        public Transform _BooksParent;

        public Animator wakeUpEffect;
        private const string AnimState_WakeUp = "wakeUp";

        public void ToggleStudentVisible(bool visible)
        {
            if (peroson)
            {
                peroson.gameObject.SetActive(visible);
            }
        }

        public void SwitchStudentStyle(StudentStyle style)
        {
            // The enum value is used as the index of the child to display.
            var res = (int) style;
            _SwitchStateStyle.Display(res);
        }

        /// <summary>
        /// The value -1 makes sure the first call always applies.
        /// </summary>
        private int _CacheBookNumber = -1;

        public void SetBookNumber(int number)
        {
            if (_CacheBookNumber == number)
            {
                return;
            }

            _CacheBookNumber = number;
            for (int i = 0, cnt = _BooksParent.childCount; i < cnt; i++)
            {
                // The first number children are shown. With 3 books and 5 children, children 0 to
                // 2 are active, and counts beyond the child count show every child.
                _BooksParent.GetChild(i).gameObject.SetActive(number > i);
            }
        }


        public void PlayWakeUp()
        {
            if (null != wakeUpEffect)
            {
                wakeUpEffect.Play(AnimState_WakeUp);
            }
        }
    }
}
