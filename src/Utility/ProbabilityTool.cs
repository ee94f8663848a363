/*
 * Random helpers built on UnityEngine.Random: a percent chance test, a weighted pick and a pick of
 * distinct entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Utility
{
    public class ProbabilityTool
    {
        public static bool Simulation(float successRate)
        {
            // The rate is a fraction: 0.25 succeeds when the 0–100 roll is under 25, and rates of
            // 0 or below never succeed.
            return UnityEngine.Random.Range(0f, 100f) < successRate * 100;
        }

        /// <summary>
        /// 获取随机
        /// </summary>
        /// <param name="probs"></param>
        /// <returns></returns>
        public static T ChooseData<T>(IList<T> probs) where T:IProbChooseable
        {
            if(probs == null || probs.Count == 0)
            {
                throw new System.Exception("随机时发生异常，参数为空");
            }

            float powerTotal = 0f;
            foreach (var itm in probs)
            {
                powerTotal += itm.GetPow();
            }

            // Walks the weights, subtracting each one until the pick falls inside a weight. With
            // weights 1 and 3 the total is 4; a roll of 2.5 skips the first (2.5 − 1 = 1.5) and
            // lands in the second.
            float powerSelect = UnityEngine.Random.value * powerTotal;
            float powPointer;
            for (int i = 0; i < probs.Count; i++)
            {
                powPointer = probs[i].GetPow();
                if (powerSelect < powPointer)
                {
                    return probs[i];
                }
                powerSelect -= powPointer;
            }

            
            // Reached only when the roll equals the total or rounding leaves a remainder.
            return probs[probs.Count - 1];
        }

        /// <summary>
        /// 随机选取结果
        /// </summary>
        public static List<T> RandSelect<T>(IList<T> list, int needCount)
        {
            // Asking for as many items as the list holds, or more, returns a copy of the whole
            // list in its own order.
            if (list == null || list.Count <= needCount)
            {
                if (list == null)
                    return null;
                return list.ToList();
            }
            List<T> result = new List<T>();
            List<T> limit = list.ToList();
            int indexRand;
            while (result.Count < needCount)
            {
                if (limit.Count == 0)
                {
                    throw new System.Exception("Rand Fail");
                }
                //#查找
                indexRand = UnityEngine.Random.Range(0, limit.Count);
                T itm = limit[indexRand];
                result.Add(itm);
                limit.Remove(itm);
            }
            return result;
        }
    }
}
