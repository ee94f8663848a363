/*
 * Gives texts by key from the "Texts" config table, which is loaded into a dictionary on the first
 * lookup. ToLanguage sends every lookup through the singleton.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Texts by key, from Resources/Configs/Texts; a missing key reads as itself.
/// </summary>
public class LanguageManager : Singleton<LanguageManager>
{
    [Serializable]
    private class TextTable
    {
        public List<TextEntry> texts;
    }

    [Serializable]
    private class TextEntry
    {
        public string ID;
        public string Text;
    }

    private Dictionary<string, string> _Texts;

    public string GetText(string id)
    {
        if (null == _Texts)
        {
            _Texts = new Dictionary<string, string>();
            // When an ID appears more than once, the last entry wins.
            foreach (var entry in LocalConfigsCtrl.Load<TextTable>("Texts").texts)
                _Texts[entry.ID] = entry.Text;
        }
        // A null id or an unknown id comes back unchanged.
        return id != null && _Texts.TryGetValue(id, out var text) ? text : id;
    }
}

public static partial class StringExtensions
{
    public static string ToLanguage(this string key)
    {
        return Singleton<LanguageManager>.Instance.GetText(key);
    }
}

namespace SOLNERIO.Language { }
