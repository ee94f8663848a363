/*
 * Draws one daily mission row from a BaseDailyMissionInfo handed in through Render(data): icon,
 * clamped progress fill and text, name, button state, bonus amounts and an optional red point.
 * While enabled it redraws on every mission-complete event and on progress updates for its own
 * info. A button click marks the mission complete and redraws. The serializable bonus classes show
 * a heart amount and a star amount, each hidden when its integer value is not positive.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DetestTime;
using GameEventSystem;
using Utility;
using TimeSystem;

namespace DailyMission
{
    public class MissionRectRender : MonoBehaviour
    {
        public Image _Icon;
        public Image _Button_Disable;
        public UIButton _Button;
        public DisplayChildSwitchTool _Button_StyleSwitch;
        public Image _FillProgress;
        public Text _TextProgress;
        public Text _Name;
        public MissionRectRender_Bonus _BonusRender = new MissionRectRender_Bonus();

        private BaseDailyMissionInfo _CurRenderInfo;

        private void OnEnable()
        {
            this._Button.onClick.AddListener(this.OnClickButton);
            // This listener takes no arguments, so every enabled row redraws on any mission
            // completion.
            EventCentre.AddListener(GameEventType.OnMissionComplete, Render);
            EventCentre.AddListener<OnMissionProgressUpdateArgs>(GameEventType.OnMissionProgressUpdate, this.OnMissionProgressUpdate);
            // Before Render(data) has been called the info is null and this draws nothing.
            this.Render();
        }
        private void OnDisable()
        {
            this._Button.onClick.RemoveListener(this.OnClickButton);
            EventCentre.RemoveListener(GameEventType.OnMissionComplete, Render);
            EventCentre.RemoveListener<OnMissionProgressUpdateArgs>(GameEventType.OnMissionProgressUpdate, this.OnMissionProgressUpdate);
        }

        /// <summary>
        /// 渲染
        /// </summary>
        public void Render()
        {
            //#Check
            this.OnResetRect();
            if (this._CurRenderInfo == null)
                return;

            //#Set Icon
            this._Icon.sprite = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, string.Format("Mission_{0}", this._CurRenderInfo._Config.ID));

            //#Fill
            int curTime = this._CurRenderInfo._MissionProgress.CurrentCount;
            int maxTime = this._CurRenderInfo._NeedValue;
            // The count is clamped to the needed value: need 5 with count 7 shows 5/5 and a full
            // fill, and a negative count shows 0/5.
            curTime = Mathf.Clamp(curTime, 0, maxTime);
            float percent = (float)curTime / maxTime;
            this._FillProgress.fillAmount = percent;
            this._TextProgress.text = string.Format("{0}/{1}", curTime, maxTime);

            //#Set Name
            this._Name.text = this._CurRenderInfo._Config.Name;

            //#Button
            bool isGoalComplete = this._CurRenderInfo.CheckMissionProgress();
            bool isAlreadyRecieved = this._CurRenderInfo._MissionProgress.IsComplete;
            // The disable overlay follows the goal. The style switch follows whether the reward
            // was already taken: 0 before claiming, 1 after.
            this._Button_Disable.gameObject.SetActive(!isGoalComplete);
            if (!isAlreadyRecieved)
            {
                this._Button_StyleSwitch.Display(0);
            }
            else
            {
                this._Button_StyleSwitch.Display(1);
            }

            // #Bonus
            this._BonusRender.SetBonus(this._CurRenderInfo._Config);

            //#RedPoint
            var redPointRenderer = GetComponent<RedPoint.RedPointReceiverSimple>();
            // The red point component is optional and receives the mission's config ID.
            if (null != redPointRenderer)
            {
                redPointRenderer.SetMessage(this._CurRenderInfo._Config.ID);
            }
        }
        public void Render(BaseDailyMissionInfo data)
        {
            this._CurRenderInfo = data;
            this.Render();
        }

        private void OnResetRect()
        {

        }

        //#OnEvent--
        private void OnMissionProgressUpdate(OnMissionProgressUpdateArgs args)
        {
            // Progress events for other rows are ignored by comparing the event's info with this
            // row's info.
            if (!args._Info.Equals(this._CurRenderInfo))
                return;

            this.Render();
        }
        //!OnEvent--

        //#OnButton
        private void OnClickButton()
        {
            if (this._CurRenderInfo == null || null == this._Button)
                return;
            // No goal check is made here; the click alone calls SetComplete on the info before
            // redrawing.
            this._CurRenderInfo.SetComplete();
            this.Render();
        }
        //!OnButton
    }

    [Serializable]
    public class MissionRectRender_Bonus
    {
        public MissionRectRender_Bonus_Single _HP;
        public MissionRectRender_Bonus_Single _Star;

        private DailyMissionConfig _Confg;

        public void SetBonus(DailyMissionConfig confg)
        {
            this._Confg = confg;

            // Visibility uses the integer amounts, while the label shows the string forms from the
            // config.
            this._HP.ToggleVisible(_Confg.BonusHP_Int > 0);
            this._HP.Set(Emoji.EmojiID.HeartPoint, _Confg.BonusHP);

            this._Star.ToggleVisible(_Confg.BonusStar_Int > 0);
            this._Star.Set(Emoji.EmojiID.StarPoint, _Confg.BonusStar);
        }
    }
    [Serializable]
    public class MissionRectRender_Bonus_Single
    {
        public Transform _RenderNode;
        public Emoji.Icon _Icon;
        public Text _Text;

        public void ToggleVisible(bool isVisible)
        {
            this._RenderNode.gameObject.SetActive(isVisible);
        }

        public void Set(Emoji.EmojiID ID, string text)
        {
            this._Icon.Display(ID);
            this._Text.text = text;
        }
    }
}
