/*
 * A bar that moves on its own every frame and is corrected from getter delegates on a repeating
 * timer. InitGetter resets the bar and syncs at once, so the setters and the complete handle must
 * already be in place if the first draw and check are to use them. While enabled, TimerManager
 * calls Sync every SyncDelayTime. Sync reloads the current and max values and sets the state to
 * Null without getters, to Complete when the condition holds, or to Working otherwise. Update
 * advances or rewinds _BarTimer by scaled deltaTime and redraws only in the Working state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Utility
{
    /// <summary>
    /// 进度条（强力）
    /// </summary>
    public class ProgressBarBetter : MonoBehaviour, IProgressBarBetter
    {
        [SerializeField]
        private Image _BarFill;
        [SerializeField]
        private Text _BarText;

        /// <summary>
        /// 获取当前进度值
        /// </summary>
        private Func<float> _Getter_CurValue;

        /// <summary>
        /// 获取当前最大进度值
        /// </summary>
        private Func<float> _Getter_MaxValue;

        /// <summary>
        /// 完成条件
        /// </summary>
        private Func<bool> _CompleteCondition;

        /// <summary>
        /// 完成事件
        /// </summary>
        private Action _OnComplete;

        /// <summary>
        /// 设置文本组件
        /// </summary>
        private Action<Text> _Setter_Text;

        /// <summary>
        /// 设置滑条组件
        /// </summary>
        private Action<Image> _Setter_Fill;

        /// <summary>
        /// 当前进度条条件
        /// </summary>
        public ProgressBarState _State { get; private set; }

        /// <summary>
        /// 进度条是否正序倒序
        /// </summary>
        public bool _IsLeftToRight = true;

        /// <summary>
        /// 增长的倍数
        /// </summary>
        public float _GrowthTimeScale { get; set; } = 1f;

        /// <summary>
        /// 最大时间进度
        /// </summary>
        private float _BarMax;

        /// <summary>
        /// 当前时间进度
        /// </summary>
        private float _BarTimer;

        /// <summary>
        /// 同步间隔时间
        /// </summary>
        public const int SyncDelayTime = 3;
        /// <summary>
        /// Unity also calls a Reset method in the editor when the component is added or reset, and
        /// this one redraws the bar at zero.
        /// </summary>
        private void Reset()
        {
            this._State = ProgressBarState.Null;
            this._BarMax = 0;
            this._BarTimer = 0;
            UpdateBar();
        }

        public void InitGetter(Func<float> getter_CurValue, Func<float> getter_MaxValue)
        {
            this._Getter_CurValue = getter_CurValue;
            this._Getter_MaxValue = getter_MaxValue;
            this.Reset();
            this.Sync();
        }
        public void InitCompleteHandle(Func<bool> completeCondition, Action onComplete)
        {
            // A null condition becomes one that is always false, so Sync can then never report
            // completion.
            this._CompleteCondition = completeCondition ?? (() => false);
            this._OnComplete = onComplete;
        }
        public void InitSetter(Action<Text> setter_Text, Action<Image> setter_Fill)
        {
            this._Setter_Text = setter_Text;
            this._Setter_Fill = setter_Fill;
        }

        /// <summary>
        /// 准备完毕
        /// </summary>
        public bool IsReady()
        {
            return this._Getter_CurValue != null && this._Getter_MaxValue != null;
        }

        /// <summary>
        /// 更新外观
        /// </summary>
        private void UpdateBar()
        {
            //#Setter Text
            if (null != this._Setter_Text)
            {
                this._Setter_Text(this._BarText);
            }
            else
            {
                // Without a setter the text is the raw timer value, such as 2.5.
                this.SetText($"{this._BarTimer}");
            }
            //#Get Fill
            if (null != this._Setter_Fill)
            {
                this._Setter_Fill(this._BarFill);
            }
            else
            {
                this.SetFill(this.GetTimerPercent());
            }

        }

        /// <summary>
        /// 强制从获取器同步数值
        /// </summary>
        public void Sync()
        {
            // #Null Check
            if (!IsReady())
            {
                // The Null state also halts the per-frame movement in Update.
                _State = ProgressBarState.Null;
                return;
            }

            //#获取对象上进度数值
            this._BarMax = this._Getter_MaxValue();
            this._BarTimer = this._Getter_CurValue();

            //#Complete Check
            bool isConditionSuitable = this._CompleteCondition?.Invoke() ?? false;
            // _OnComplete fires only on the change into Complete. A later false condition returns
            // the state to Working, and a true one after that fires it again.
            if (isConditionSuitable)
            {
                if (_State != ProgressBarState.Complete)
                {
                    _State = ProgressBarState.Complete;
                    this._OnComplete?.Invoke();
                }
            }
            else
            {
                this._State = ProgressBarState.Working;
            }
        }

        /// <summary>
        /// 获取时间进度（百分占比）
        /// </summary>
        /// <param name="revert"></param>
        /// <returns></returns>
        public float GetTimerPercent(bool revert = false)
        {
            if (revert)
            {
                // Timer 3 of max 12 gives 0.25, or 0.75 reversed; the ratio is clamped to 0–1
                // first.
                return 1f - Mathf.Clamp(this._BarTimer / this._BarMax, 0f, 1f);
            }
            return Mathf.Clamp(this._BarTimer / this._BarMax, 0f, 1f);
        }
        public float GetTimer(bool revert = false)
        {
            if (revert)
            {
                // The reversed timer is not clamped, so it goes negative once the timer passes the
                // max.
                return this._BarMax - this._BarTimer;
            }
            return this._BarTimer;
        }

        /// <summary>
        /// 生成计时器键值
        /// </summary>
        private string GetKey()
        {
            // The key depends only on the GameObject, so two of these bars on one GameObject share
            // a key.
            return $"KEY_PROGRESSBAR_LOOPCHECK_{this.gameObject.GetHashCode()}";
        }
        protected virtual void OnEnable()
        {
            MonoSingleton<TimerManager>.Instance.AddTimerRepeat(this.GetKey(), SyncDelayTime, Sync);
        }
        protected virtual void OnDisable()
        {
            MonoSingleton<TimerManager>.Instance.BreakTimer(this.GetKey());
        }
        protected virtual void Update()
        {
            if (_State == ProgressBarState.Working)
            {
                
                if (this._IsLeftToRight)
                {
                    // Between syncs the bar extrapolates from the last synced value and does not
                    // stop at the max; the next Sync replaces _BarTimer with the getter's value.
                    _BarTimer += Time.deltaTime * _GrowthTimeScale;
                }
                else
                {
                    _BarTimer -= Time.deltaTime * _GrowthTimeScale;
                }
                this.UpdateBar();
            }
        }

        public void SetText(string text)
        {
            this._BarText.text = text;
        }
        public void SetFill(float fill)
        {
            this._BarFill.fillAmount = fill;
        }
    }
}
