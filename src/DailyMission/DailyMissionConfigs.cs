/*
 * Holds the daily mission table as raw strings, with typed accessors that parse on each read.
 * CanDouble_Bool is true for any non-empty value other than "0". The int accessors throw on empty
 * or non-numeric text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Events;
namespace DailyMission
{
    public class DailyMissionConfigs
    {
        public List<DailyMissionConfig> dailyMissionConfigs;
    }
    [Serializable]
    public class DailyMissionConfig
    {
        public string ID;
        public string Name;
        public string AliasID;
        public string CanDouble;
        public string BonusHP;
        public string BonusStar;
        public string NeedValue;
        public bool CanDouble_Bool => !string.IsNullOrEmpty(CanDouble) && CanDouble != "0";
        public int BonusHP_Int => int.Parse(BonusHP);
        public int BonusStar_Int => int.Parse(BonusStar);
        public int NeedValue_Int => int.Parse(NeedValue);
    }
}
