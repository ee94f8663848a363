/*
 * Plays the skill animation from its start and hides the classroom node wearing skin "1017" for
 * five seconds. A named TimerManager entry makes it visible again.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
namespace HangupGame
{
    public class Char_1017_Skill_Effect : MonoBehaviour
    {
        public GameView_HangUp _Classroom;
        public Animator _Animator;
        public void PlayEffect()
        {
            // Layer 0 at normalized time 0 restarts the "Skill" state even if it is already
            // playing.
            _Animator.Play("Skill", 0, 0f);

            if (null != _Classroom._AllClassmateNode)
            {
                var leishen =  _Classroom._AllClassmateNode.FirstOrDefault(x => x.IsSkin("1017"));
                // No node with that skin means only the animation plays.
                if (null != leishen)
                {
                    leishen._Render.ToggleStudentVisible(false);
                    MonoSingleton<TimerManager>.Instance.AddTimer("LeiShenHideWhenAnim", 5f, () => 
                    {
                        leishen._Render.ToggleStudentVisible(true);
                    });
                }
            }
        }
    }
}
