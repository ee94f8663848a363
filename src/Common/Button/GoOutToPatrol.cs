/*
 * A button component that, while enabled, opens the level-choosing screen on click. It shows
 * _HintGift only when RiddleCtrl reports a gift for the last unlocked level ID, and that check
 * runs once per enable.
 */
using GameView;
using UnityEngine;

namespace Common.Button
{
    public class GoOutToPatrol : MonoBehaviour
    {
        public UIButton _GoOutPatrol;
        public Transform _HintGift;

        /// <summary>
        /// Editor-time default: when no button is assigned, this takes the UIButton on the same
        /// GameObject.
        /// </summary>
        private void OnValidate()
        {
            if (null == this._GoOutPatrol)
            {
                this._GoOutPatrol = base.GetComponent<UIButton>();
            }
        }

        protected virtual void OnEnable()
        {
            this._GoOutPatrol.onClick.AddListener(this.OnClickButton);
            this.CheckGift();
        }
        protected virtual void OnDisable()
        {
            this._GoOutPatrol.onClick.RemoveListener(this.OnClickButton);
        }

        private void OnClickButton()
        {
            Utility.SceneUtility.GotoChooseLevel();
        }

        private void CheckGift()
        {
            int chapterID = Singleton<RiddleCtrl>.Instance.GetLastUnlockLevelID();
            _HintGift.gameObject.SetActive(Singleton<RiddleCtrl>.Instance.HasGift(chapterID.ToString()));
        }
    }
}
