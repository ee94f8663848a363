using System.Collections.Generic;

public static partial class StringExtensions
{
    /// <summary>
    /// The string as an int, else the default.
    /// </summary>
    public static int ToInt(this string str, int defaultValue = 0)
    {
        return int.TryParse(str, out int value) ? value : defaultValue;
    }
}

public static class DictionaryExtensions
{
    /// <summary>
    /// The value under the key, else the type's default.
    /// </summary>
    public static V TryGetDicValue<K, V>(this Dictionary<K, V> dic, K key)
    {
        return dic.TryGetValue(key, out V value) ? value : default;
    }
}

namespace Utility
{
    public static class TimeFormatUtility
    {
        /// <summary>
        /// "mm:ss", such as 125 -> "02:05".
        /// </summary>
        public static string ToMinSecond(this int seconds)
        {
            seconds = System.Math.Max(0, seconds);
            return $"{seconds / 60:00}:{seconds % 60:00}";
        }

        /// <summary>
        /// A Chinese duration, such as 65 -> "1分05秒", 5 -> "5秒", 3725 -> "1小时02分05秒".
        /// </summary>
        public static string Second2String_Ch2(this int seconds)
        {
            seconds = System.Math.Max(0, seconds);
            int hour = seconds / 3600;
            int minute = seconds % 3600 / 60;
            int second = seconds % 60;
            if (hour > 0)
                return $"{hour}小时{minute:00}分{second:00}秒";
            if (minute > 0)
                return $"{minute}分{second:00}秒";
            return $"{second}秒";
        }
    }
}
