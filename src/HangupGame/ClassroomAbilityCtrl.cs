/*
 * Computes bonus values, level-up costs and unlock requirements for hangup items, and applies paid
 * or forced level-ups. Costs and bonuses come from config formula strings: the item's current
 * level string is put in with string.Format, then the shared rpn instance parses and evaluates the
 * result, and values are kept as invariant-culture strings for BigDecimal math. GetItemBonusValue
 * keeps one LocalItemBonusData per item in catchValue and recomputes it only when the item's level
 * changes. LevelUp charges each level through PayForLevelUp, which calls GetItemLvUpConsume, and
 * writes the new level into the shared HangupItemState. It then broadcasts OnItemLvUp and saves
 * the play state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Character;
using Teacher.Professional;
using UnityEngine;

namespace HangupGame
{
    public class ClassroomAbilityCtrl : BaseCtrl<ClassroomAbilityCtrl>
    {
        public HangupItemConfigs _HangupItemConfigs => Singleton<LocalConfigsCtrl>.Instance._HangupItemConfigs;
        /// <summary>
        /// Holds the entry most recently returned by GetItemBonusValue. It is the same object
        /// stored in catchValue, so callers get a reference that later calls update in place.
        /// </summary>
        private LocalItemBonusData dataCache;

        protected override void Initialize()
        {
        }

        protected override void OnGameStart()
        {
        }

        public List<int> GetAbilityConfigs()
        {
            List<int> ids = new List<int>();
            foreach (var item in _HangupItemConfigs.DataDic)
            {
                ids.Add(item.Value.ID);
            }

            return ids;
        }

        public LocalItemBonusData GetItemBonusValue(int itemID)
        {
            // An item's entry is created on its first request and reused for every later call.
            if (!catchValue.TryGetValue(itemID, out dataCache))
            {
                dataCache = new LocalItemBonusData();
                catchValue.Add(itemID, dataCache);
            }

            string itemLv = GetItemState(itemID).lv;
            // Formulas are evaluated again only when the level string differs from the last one
            // computed. Asking twice for an item at level "3" evaluates once.
            if (dataCache.lastLv != itemLv)
            {
                dataCache.lastLv = itemLv;
                HangupItemConfig config = _HangupItemConfigs.Get(itemID);
                if (null == config)
                {
                    throw new Exception($"Cant find item config ID = {itemID}");
                }

                // BonusValue is a format pattern whose {0} becomes the level. If parsing fails,
                // lastValue keeps its earlier value, although lastLv has already moved to the new
                // level.
                var strFmt = string.Format(config.BonusValue, itemLv);
                if (rpn.Parse(strFmt))
                {
                    dataCache.lastValue = rpn.Evaluate().ToString(CultureInfo.InvariantCulture);
                }

                strFmt = string.Format(config.BonusValue2, itemLv);
                if (rpn.Parse(strFmt))
                {
                    dataCache.lastValue2 = rpn.Evaluate().ToString(CultureInfo.InvariantCulture);
                }
            }

            return dataCache;
        }


        public HangupItemState GetItemState(int id)
        {
            return LocalDataCtrl.Instance._PlayState.HangupItemStates.Get(id);
        }

        /// <summary>
        /// 计算开启道具 还差多少个人没有加入班级才能开启使用
        /// </summary>
        /// <param name="itemID"></param>
        /// <returns></returns>
        public int ItemUnlockNeed(int itemID)
        {
            // UnlockNeed is a count in string form. An empty or null value means the item has no
            // requirement.
            string needEmployCount = Singleton<LocalConfigsCtrl>.Instance._HangupItemConfigs.Get(itemID).UnlockNeed;
            if (string.IsNullOrEmpty(needEmployCount))
            {
                return 0;
            }

            int countValue = int.Parse(needEmployCount);
            // With a need of 10 and 7 students the result is 3. With 12 students it is 0, because
            // negatives clamp to zero.
            return Math.Max(0, countValue - LocalDataCtrl.Instance._PlayerData.studentTotal.Count);
        }

        public string GetItemLvUpConsume(int itemID)
        {
            string cost_result = "";
            // LvUpConsume is a formula with the current level put in as {0}. The result is the
            // price of the next single level.
            if (rpn.Parse(string.Format(_HangupItemConfigs.Get(itemID).LvUpConsume, GetItemState(itemID).lv)))
            {
                cost_result = rpn.Evaluate().ToString(CultureInfo.InvariantCulture);
            }

            float reduceMul = GetLvUpConsumeReduceMul();
            // The cost is scaled only when the multiplier is below 1. At exactly 1, the string
            // from the formula is returned untouched.
            if (reduceMul < 1)
            {
                //x< 1, sub str
                cost_result = BigDecimal.Mul(cost_result, reduceMul.ToString(CultureInfo.InvariantCulture), false);
            }

            return cost_result;
        }

        public float GetLvUpConsumeReduceMul()
        {
            CharacterCtrl.Instance.GetCharacterBonus(1011, out float result, 0f);
            // Character bonus 1011 is treated as a percentage discount. A bonus of 25 gives 0.75,
            // a bonus of 100 or more gives 0 (free), and a negative bonus clamps to 1.
            result = Mathf.Clamp(1 - result * 0.01f, 0, 1);
            return result;
        }

        /// <param name="itemID"></param>
        /// <param name="canLevelUp">可以再升级的数量</param>
        /// <returns></returns>
        public bool CanLevelUpToLimit(int itemID, out int canLevelUp)
        {
            var item = GetItemState(itemID);
            // The cap is parsed with a default of 0, so a missing or unparsable cap allows no more
            // levels. The method returns true in every case; the count is the real answer.
            int Limit = TeacherProfessionalCtrl.Instance.TpcGlobal().PLimitItemLevel.ToInt(0);
            int nowLv = item.lv.ToInt(0);
            canLevelUp = Mathf.Max(0, Limit - nowLv);
            return true;
        }

        public void LevelUp(int itemID, int lvUp, bool forceUp = false)
        {
            // At least one level is attempted even when lvUp is 0 or negative. The forced path
            // below uses lvUp as given instead.
            int needUpCount = Mathf.Max(1, lvUp);
            int actualUpCount = 0;

            var item = Singleton<ClassroomAbilityCtrl>.Instance.GetItemState(itemID);
            int nowLv = int.Parse(item.lv);

            if (forceUp)
            {
                // A forced level-up skips both the teacher cap and payment.
                item.lv = (nowLv + lvUp).ToString();
                actualUpCount = lvUp;
            }
            else
            {
                var limit = TeacherProfessionalCtrl.Instance.TpcGlobal().PLimitItemLevel;
                if (!string.IsNullOrEmpty(limit) && int.TryParse(limit, out int intLimit))
                {
                    // If the item is already at or above the cap, the teacher-office popup opens
                    // and the method returns with no event and no save.
                    if (nowLv >= intLimit)
                    {
                        //teacher professional limit
                        MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_GotoTeacherOffice>(PopWindowName.Pop_GotoTeacherOffice);
                        return;
                    }
                }

                // item.lv is updated before the next payment, so each level is charged at the
                // price of the level it starts from. The loop stops at the cap or at the first
                // failed payment and keeps the levels already bought.
                while (--needUpCount >= 0)
                {
                    // nowLv stays at the starting level, so the cap is checked against nowLv +
                    // actualUpCount. For example, nowLv 8, cap 10 and lvUp 5 buys two levels and
                    // then stops.
                    if (int.TryParse(limit, out int cap) && nowLv + actualUpCount >= cap)
                    {
                        break;
                    }
                    if (PayForLevelUp(itemID))
                    {
                        actualUpCount++;
                        item.lv = (nowLv + actualUpCount).ToString();
                    }
                    else
                    {
                        break;
                    }
                }
            }


            // When no level was bought or forced, the method returns without broadcasting and
            // without saving.
            if (0 == actualUpCount)
            {
                return;
            }


            // The level is read back from the stored state, so listeners receive the final level
            // after all purchases.
            var actualLv = int.Parse(Singleton<ClassroomAbilityCtrl>.Instance.GetItemState(itemID).lv);

            EventCentre.Broadcast(GameEventType.OnItemLvUp, new OnItemLvUpArgs
            {
                itemID = itemID.ToString(),
                itemLv = actualLv.ToString()
            });
            Singleton<LocalDataCtrl>.Instance.SavePlayState();
        }

        private bool PayForLevelUp(int _ItemID)
        {
            var conset = Singleton<ClassroomAbilityCtrl>.Instance.GetItemLvUpConsume(_ItemID);
            // The cost is negated by prefixing "-" and then passed to AppendLearnPoint. Its
            // boolean return decides whether the level is granted.
            var allowBuy = Singleton<PlayerDataCtrl>.Instance.AppendLearnPoint(conset.Insert(0, "-"), false);
            if (!allowBuy)
            {
                UIRoot.Instance.ShowMessageCenter("Msg_HangUpGame_Classroom_ItemLvUpFail_NeedResource".ToLanguage());
            }

            return allowBuy;
        }

        /// <summary>
        /// This evaluator is shared by all formula evaluations in this controller. Each Parse
        /// replaces the expression that the next Evaluate uses.
        /// </summary>
        public RPN rpn = new RPN();
        /// <summary>
        /// Keyed by item ID. Entries are never removed.
        /// </summary>
        private Dictionary<int, LocalItemBonusData> catchValue = new Dictionary<int, LocalItemBonusData>();
    }
}
