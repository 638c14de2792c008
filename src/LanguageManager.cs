/*
 * Localizes text by system language. When that language is Chinese or Simplified Chinese,
 * GetTargetStr swaps a known English key for its Chinese text and GetFont loads "Font/font_cn".
 * Otherwise keys come back unchanged and the font is "Font/font_en".
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager
{
    private static LanguageManager _instance;
    public static LanguageManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LanguageManager();
            }
            return _instance;
        }
    }

    // English text is the key itself.
    private Dictionary<string, string> chinese = new Dictionary<string, string>
    {
        { "Rate Us", "评价我们" },
        { "easy", "简单" },
        { "normal", "普通" },
        { "hard", "困难" },
    };

    private bool IsChinese()
    {
        return Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified;
    }

    public string GetTargetStr(string key)
    {
        // A key missing from the table falls back to itself, so "Play" stays "Play" even in
        // Chinese.
        return IsChinese() && chinese.ContainsKey(key) ? chinese[key] : key;
    }

    public Font GetFont()
    {
        return Resources.Load<Font>("Font/font_" + GetLanguageName());
    }

    public string GetLanguageName()
    {
        return IsChinese() ? "cn" : "en";
    }
}
