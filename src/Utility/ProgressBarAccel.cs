/*
 * Runs a count-up bar on unscaled time, so it keeps going while Time.timeScale is zero, and speeds
 * it up so that a chosen real duration covers the whole maxTime. ProgressStart sets the scale, the
 * starting value and the draw handles, with defaults for both, and draws once. Update then
 * advances the timer each frame and redraws only when its rounded value changes. On reaching
 * maxTime it stops, zeroes the timer and calls _OnComplete.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Utility
{
    public class ProgressBarAccel : MonoBehaviour
    {
        //#Inspector
        public Text _CDText;
        public Image _CDFill;

        //#Handle
        public Action<Text> _SetTextHandle;
        public Action<Image> _SetImageHandle;
        public Action _OnComplete;

        //#Fields
        public bool _IsStart { get; private set; }
        public float _CDTimer { get; private set; }
        public float _TimeScale { get; private set; }
        public float _MaxTime { get; private set; }
        public int _CDTimer_Int { get; private set; }

        public void ProgressStart(float currentTime, float maxTime, float duration)
        {
            this.ProgressStart(currentTime, maxTime, duration, null, null);
        }

        /// <summary>
        /// 进度条开始
        /// </summary>
        /// <param name="currentTime">当前进度</param>
        /// <param name="maxTime">最大时间</param>
        /// <param name="scaledMaxTime">头一次最大时间</param>
        /// <param name="handleText">文本方法，参数将转换前的剩余时间</param>
        /// <param name="handleImage">图像方法，参数将转换前的剩余时间</param>
        public void ProgressStart(float currentTime, float maxTime, float scaledMaxTime, Action<Text> handleText, Action<Image> handleImage)
        {
            //#Fields
            this._IsStart = true;
            // maxTime 60 with scaledMaxTime 10 gives a scale of 6, so a currentTime of 5 starts
            // the timer at 30 and the rest takes 5 real seconds.
            this._TimeScale = maxTime / scaledMaxTime;
            this._CDTimer = currentTime * this._TimeScale;
            this._MaxTime = maxTime;

            //#Handles
            //Text
            if (null == handleText)
            {
                // The default text shows the elapsed timer, rounded, through ToMinSecond.
                handleText = (t) =>
                {
                    t.text = F2I(this._CDTimer).ToMinSecond();
                };
            }
            this._SetTextHandle = handleText;

            //Image
            if (null == handleImage)
            {
                handleImage = (img) =>
                {
                    img.fillAmount = this.GetPercent();
                };
            }
            this._SetImageHandle = handleImage;

            this.OnProgressUpdate();
        }

        public float GetPercent()
        {
            return Mathf.Clamp(_CDTimer / _MaxTime, 0f, 1f);
        }

        /// <summary>
        /// 进度条中断
        /// </summary>
        public void ProgressStop()
        {
            this._IsStart = false;
        }

        private int F2I(float f)
        {
            return Mathf.RoundToInt(f);
        }

        /// <summary>
        /// 更新进度条
        /// </summary>
        private void UpdateProgress()
        {
            //#Check
            if (!this._IsStart)
                return;

            //#Calculate
            this._CDTimer += Time.unscaledDeltaTime * this._TimeScale;

            //#Update
            if (F2I(_CDTimer) != _CDTimer_Int)
            {
                // _CDTimer_Int keeps the last rounded value drawn, so text and fill step once per
                // whole unit of the timer; ProgressStart does not reset it.
                _CDTimer_Int = F2I(this._CDTimer);
                this.OnProgressUpdate();
            }

            //#Finish
            if (_CDTimer >= _MaxTime)
            {
                // Nothing is redrawn at completion, so the display keeps the last drawn values
                // while _CDTimer reads zero.
                _CDTimer = 0;
                _IsStart = false;
                this.OnFinishProgress();
            }
        }
        private void OnProgressUpdate()
        {
            this._SetTextHandle(this._CDText);
            this._SetImageHandle(this._CDFill);
        }

        /// <summary>
        /// 进度条完成
        /// </summary>
        private void OnFinishProgress()
        {
            this._OnComplete?.Invoke();
        }

        private void Update()
        {
            this.UpdateProgress();
        }
    }
}
