/*
 * A countdown bar fed by integer getters that redraws once per second with a one-second linear
 * tween from the last synced value to the new one. Play must come first: until it sets the
 * getters, every sync returns without drawing. Play and OnEnable jump straight to the current
 * value, while each PerSecond_NoArgs event tweens toward it. By default the text shows whole
 * seconds and the fill shows the remaining share, 1 − current/max. When the complete condition
 * holds, the fill is set full, the tween is skipped and _BarNoFillSetter runs.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using GameEventSystem;

namespace Utility
{
    /// <summary>
    /// 进度条（缓动）
    /// </summary>
    public class ProgressBarSmooth : MonoBehaviour
    {
        //#Inspector Inject
        public Image _BarFill;
        public Text _BarText;

        //#Mathmatics Getter
        public Func<int> _BarMax_Getter;
        public Func<int> _BarCurrent_Getter;

        /// <summary>
        /// 文本设置方法
        /// </summary>
        public Action<Text, float> _BarTextSetter;

        /// <summary>
        /// 滑条设置方法
        /// </summary>
        public Action<Image, float> _BarFillSetter;

        /// <summary>
        /// 进度条完成条件方法
        /// </summary>
        public Func<bool> _BarCompleteCondition;

        /// <summary>
        /// 进度条在完成时，滑条状态
        /// </summary>
        public Action _BarNoFillSetter;

        //#Private Fields
        /// <summary>
        /// 进度条是否初始化完毕
        /// </summary>
        public bool _Inited { get; private set; }

        /// <summary>
        /// 进度条当前同步问题最大值
        /// </summary>
        private int _SyncTime_BarMax;

        /// <summary>
        /// 进度条当前同步问题当前值
        /// </summary>
        private int _SyncTime_BarCurrent;

        /// <summary>
        /// 进度条上次同步问题值
        /// </summary>
        private int _SyncTime_BarCurrent_Last;

        /// <summary>
        /// 当前进度条动画
        /// </summary>
        private Tween _BarMove_Tween;

        public float _Timer { get; private set; }

        /// <summary>
        /// 进度条播放
        /// </summary>
        /// <param name="barCurrent_Getter"></param>
        /// <param name="barMax_Getter"></param>
        public void Play(Func<int> barCurrent_Getter, Func<int> barMax_Getter)
        {
            this._BarCurrent_Getter = barCurrent_Getter;
            this._BarMax_Getter = barMax_Getter;
            this._Inited = true;
            this.UpdateBarStateForce();
        }

        public virtual void OnEnable()
        {
            this.UpdateBarStateForce();
            // The jump to the current value runs before subscribing, so the first per-second tween
            // starts from it.
            EventCentre.AddListener(GameEventType.PerSecond_NoArgs, this.Persecond);
        }
        public virtual void OnDisable()
        {
            EventCentre.RemoveListener(GameEventType.PerSecond_NoArgs, this.Persecond);
            // A running sync tween stops here; OnEnable jumps the bar to the current value.
            if (null != this._BarMove_Tween)
                this._BarMove_Tween.Kill();
        }

        private void Persecond()
        {
            UpdateBarStateTweening();
        }

        /// <summary>
        /// 进度条运动
        /// </summary>
        /// <param name="offsetValue">偏移值</param>
        /// <param name="onComplete">完成事件</param>
        public void TweenMove(float offsetValue, TweenCallback onComplete)
        {
            // TweenMove shares _BarMove_Tween with the per-second sync, so each cancels the other.
            // It starts from the last synced value and moves by the offset over one second.
            if(null != this._BarMove_Tween)
                this._BarMove_Tween.Kill();

            float tweenValue = this._SyncTime_BarCurrent;
            _BarMove_Tween = DOTween.To(
                () =>
                {
                    return tweenValue;
                },
                (float x) =>
                {
                    tweenValue = x;
                    this.UpdateBar(tweenValue);
                },
                tweenValue+ offsetValue, 1)
                .SetEase(Ease.Linear).OnComplete(onComplete);
        }

        /// <summary>
        /// 更新状态（缓动）
        /// </summary>
        public void UpdateBarStateTweening()
        {
            //#Inject Error
            if (!this._Inited)
                return;

            //#获取对象上进度数值
            this._SyncTime_BarMax = this._BarMax_Getter();
            this._SyncTime_BarCurrent = this._BarCurrent_Getter();
            Debug.Log($"Try sync {this._SyncTime_BarCurrent}/{this._SyncTime_BarMax}");

            //#Complete
            if (!this.BarCompleteCondition())
            {
                //#停止动画
                if (null != this._BarMove_Tween)
                    this._BarMove_Tween.Kill();

                // A last synced value of 10 and a new one of 9 tween _Timer from 10 to 9 over one
                // second, matching the one-second event so the bar moves without pauses.
                this._Timer = this._SyncTime_BarCurrent_Last;
                _BarMove_Tween = DOTween.To(
                () =>
                {
                    return _Timer;
                },
                (float x) =>
                {
                    _Timer = x;
                    this.UpdateBar(_Timer);
                },
                _SyncTime_BarCurrent, 1).SetEase(Ease.Linear);

                // The last value is kept only on this path; on completion SetBarCompleted sets it
                // to 0 instead, so the next non-complete sync tweens up from 0.
                this._SyncTime_BarCurrent_Last = this._SyncTime_BarCurrent;
            }
        }

        /// <summary>
        /// 更新状态（无缓动）
        /// </summary>
        private void UpdateBarStateForce()
        {
            //#Inject Error
            if (!this._Inited)
                return;

            //#获取对象上进度数值
            this._SyncTime_BarMax = this._BarMax_Getter();
            this._SyncTime_BarCurrent = this._BarCurrent_Getter();
            // Resetting the last value here keeps the next tween from starting at a value read
            // before this jump.
            this._SyncTime_BarCurrent_Last = this._SyncTime_BarCurrent;
            this.UpdateBar(_SyncTime_BarCurrent);

            //#Complete
            this.BarCompleteCondition();
        }

        /// <summary>
        /// 进度条完成的条件
        /// </summary>
        /// <returns></returns>
        private bool BarCompleteCondition()
        {
            if (this._BarCompleteCondition == null)
            {
                // The default is stored in the field, so it stays in use until another condition
                // is assigned.
                this._BarCompleteCondition = this.BarCompleteConditionDefault;
            }

            if (this._BarCompleteCondition())
            {
                //#Complete
                this.SetBarCompleted();
                return true;
            }

            return false;
        }

        /// <summary>
        /// 进度条完成的默认条件
        /// </summary>
        private bool BarCompleteConditionDefault()
        {
            // With max 60, a current value of 0 or 60 counts as complete, and 30 does not.
            return this._SyncTime_BarCurrent <= 0 || !(this._SyncTime_BarCurrent < this._SyncTime_BarMax);
        }

        /// <summary>
        /// 设置文本显示
        /// </summary>
        private void UpdateBar(float timer)
        {
            //Get Text
            if (null != _BarTextSetter)
            {
                this._BarTextSetter(this._BarText, timer);
            }
            else
            {
                // Seconds round up, so 9.2 shows as 10.
                this._BarText.text = Mathf.CeilToInt(timer).Second2String_Ch2();
            }

            //#Get Fill
            if (null != _BarFillSetter)
            {
                this._BarFillSetter(this._BarFill, timer);
            }
            else
            {
                // Reversed fill: timer 15 of max 60 gives 1 − 0.25 = 0.75.
                this._BarFill.fillAmount = this.GetPercent(timer, true);
            }
        }

        /// <summary>
        /// 设置进度条处于完成状态
        /// </summary>
        private void SetBarCompleted()
        {
            // This runs after UpdateBar has already drawn, so the full fill set here wins over the
            // drawn value.
            this._BarFill.fillAmount = 1;
            this._SyncTime_BarCurrent = 1;
            this._SyncTime_BarCurrent_Last = 0;
            this._BarNoFillSetter?.Invoke();
        }

        public float RevertTimeByMax(float value)
        {
            // Turns a count into what remains of the max, clamped to 0–max: with max 60, a value
            // of 45 gives 15 and a value of 70 gives 0.
            return Mathf.Clamp(_SyncTime_BarMax - value, 0, this._SyncTime_BarMax);
        }

        /// <summary>
        /// 获取当前的时间进度
        /// </summary>
        /// <returns></returns>
        public float GetPercent(float value, bool revert)
        {
            float percent = Mathf.Clamp(value / this._SyncTime_BarMax, 0, 1f);
            if (revert)
            {
                return 1f - percent;
            }
            return percent;
        }
    }
}
