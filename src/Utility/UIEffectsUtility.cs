/*
 * Adds a Text extension that parses two strings with ToInt and counts the text from the first
 * number to the second over one second with DOTween. The tween is not kept, so repeat calls on the
 * same text run together.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Utility;

namespace Utility
{
    public static class UIEffectsUtility
    {
        /// <summary>
        /// 滚动数字
        /// </summary>
        /// <param name="text"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        public static void ScrollNumber(this Text text, string from, string to)
        {
            int nowStack = from.ToInt();
            int maxStack = to.ToInt();
            int stackTemp = nowStack;
            DOTween.To(() => stackTemp, x =>
            {
                stackTemp = x;
                text.text = stackTemp.ToString();
            }, maxStack, 1);
        }
    }
}
