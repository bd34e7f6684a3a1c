/*
 * Returns localized text for a key from LanguageCFG, using one global current language. A key with
 * no entry, or a language with no branch, comes back as the key itself. LanguageKey holds fixed
 * key strings to pass in.
 */
using UnityEngine;

public static class LanguageManager
{
    public static Language language = Language.English;

    public static void Init()
    {
        // Init replaces the English default with simplified Chinese.
        language = Language.ChineseSimplified;
    }

    //测试用
    public static void ChangeLanguage()
    {
        // Adds one to the language's numeric value and wraps modulo 7, so a value of 6 goes back
        // to 0.
        language = ((Language)(((int)language + 1) % 7));
    }

    public static string GetText(string key)
    {
        // A key with no entry returns unchanged, so missing text shows the key itself on screen.
        if(LanguageCFG.items.ContainsKey(key))
        {
            if (language == Language.English)
            {
                return LanguageCFG.items[key].ContentEN_US;
            }
            else if (language == Language.ChineseSimplified)
            {
                return LanguageCFG.items[key].ContentCN_SI;
            }
            else if (language == Language.ChineseTraditional)
            {
                return LanguageCFG.items[key].ContentCN_TR;
            }
            else if (language == Language.Portuguese)
            {
                return LanguageCFG.items[key].ContentPT_PT;
            }
            else if (language == Language.Brazil)
            {
                return LanguageCFG.items[key].ContentPT_BR;
            }
            else if (language == Language.German)
            {
                return LanguageCFG.items[key].ContentDE_DE;
            }
            else if (language == Language.Spanish)
            {
                return LanguageCFG.items[key].ContentES_ES;
            }
        }
        return key;
    }
}

public class LanguageKey
{
    /// <summary>
    /// Static fields rather than constants, so these key strings can be reassigned at run time.
    /// </summary>
    public static string Winner = "胜利";
    public static string Lose = "失败";
    public static string Limited = "超过限制";
    public static string Success = "成功";
    public static string HireSuccess = "雇佣成功";
    public static string Hire = "雇佣";
    public static string Attack = "攻击";
    public static string MaxHp = "血量";
}
