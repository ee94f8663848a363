/*
 * Each frame, hides the cooldown display when there is no 1017 skill instance or it is inactive.
 * Otherwise it shows the fill as remaining over max and the text as whole seconds remaining.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HangupGame
{
    public class Char_1017_Skill_CDBar : MonoBehaviour
    {
        public Image _Fill;
        public Text _Text;
        public Transform _Render;

        private void Update()
        {
            if (null == Char_1017_Skill.Instance || !Char_1017_Skill.Instance._IsSkillActive)
            {
                _Render.gameObject.SetActive(false);
            }
            else
            {
                _Render.gameObject.SetActive(true);

                _Fill.fillAmount = Char_1017_Skill.Instance._Skill.GetPercentCD();
                // Rounded up, so 2.1 seconds left shows as 3.
                _Text.text = $"{Mathf.CeilToInt(Char_1017_Skill.Instance._Skill.GetTimeRemain())}";
            }
        }
    }
}
