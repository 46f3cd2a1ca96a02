using System.Collections.Generic;
using System.Text.RegularExpressions;
using Pelnelin;
using UnityEngine;

[UnitySingleton(UnitySingletonAttribute.Type.LoadedFromResources, false, "Localizer")]
public class Localizer : UnitySingleton<Localizer>
{
    public TextAsset textAsset;

    public Dictionary<string, Dictionary<string, string>> lookUp;

    /// <summary>
    /// Turkish	•	af Afrikaans •	sq Albanian •	ar Arabic •	eu Basque •	bn Bengali •	be Belarusian •	bg Bulgarian •
    /// ca Catalan •	zh-CN Chinese Simplified zh-TW Chinese Traditional •	hr Croatian •	cs Czech •	da Danish •	nl Dutch •
    /// en English •	eo Esperanto •	et Estonian •	tl Filipino •	fi Finnish •	fr French •	gl Galician •	ka Georgian •	de German •
    /// el Greek Gujarati •	iw Hebrew •	hi Hindi •	hu Hungarian •	is Icelandic •	id Indonesian •	ga Irish •	it Italian •	ja Japanese •
    /// kn Kannada •	ko Korean •	la Latin •	lv Latvian •	lt Lithuanian •	mk Macedonian •	ms Malay •	mt Maltese •	no Norwegian •
    /// fa Persian •	pl Polish •	pt Portuguese •	ro Romanian •	ru Russian •	sr Serbian •	sk Slovak •	sl Slovenian •
    /// es Spanish •	sw Swahili •	sv Swedish •	ta Tamil Telugu •	th Thai •	tr Turkish •	uk Ukrainian •	ur Urdu •	vi Vietnamese •	cy Welsh •	yi Yiddish
    /// </summary>
    public const string Turkish = "tr";
    public const string English = "en";
    public const string Spanish = "es";
    public const string Portuguese = "pt";
    public const string French = "fr";
    public const string German = "de";
    public const string Chinese = "zh";
    public const string Korean = "ko";
    public const string Japanese = "ja";
    public const string Arabic = "ar";
    public const string Russian = "ru";

    /// <summary>
    /// Get the text for a <paramref name="textId"/> with optional parameters.
    /// </summary>
    /// <param name="textId">Identifier in texts spreadsheet</param>
    /// <param name="parameters">Optional parameter strings to be replaced with %s's in the text</param>
    public static string GetText(string textId, params string[] parameters)
    {
        // The table is built on first use, so any lookup may trigger the whole load.
        if (UnitySingleton<Localizer>.Instance.lookUp == null)
            Load();
        var text = string.Empty;
        // The current language code must be a column in the table header, or this indexer throws.
        if (UnitySingleton<Localizer>.Instance.lookUp[TornevelData.LanguageCode].TryGetValue(textId, out text))
        {
            // Each parameter replaces only the first remaining "%s", so parameters fill
            // placeholders left to right; extra parameters are ignored and unmatched placeholders
            // stay.
            var escape = new Regex(Regex.Escape("%s"));
            if (parameters != null)
                for (int i = 0; i < parameters.Length; i++)
                    text = escape.Replace(text, parameters[i], 1);
            return text;
        }
        // Missing ids come back marked with a "[W]" prefix instead of failing, so gaps show up on
        // screen.
        return "[W]" + textId;
    }
    public static void Load()
    {
        Debug.Log("Localizer is Loading");
        UnitySingleton<Localizer>.Instance.lookUp = new Dictionary<string, Dictionary<string, string>>();
        // Row 0 is the header; its first cell names the id column and each later cell is a
        // language code.
        string[] lines = UnitySingleton<Localizer>.Instance.textAsset.text.Split('\n');
        string[] languages = lines[0].Split(',');

        for (int i = 1; i < languages.Length; i++)
        {
            languages[i] = languages[i].Trim();
            UnitySingleton<Localizer>.Instance.lookUp.Add(languages[i], new Dictionary<string, string>());
        }

        for (int i = 1; i < lines.Length; i++)
        {
            // Cells are split on plain commas with no quoting, so a comma inside a text must be
            // written as '*' and a line break as '-'; a literal hyphen cannot be stored.
            var words = lines[i].Split(',');
            var textId = words[0].Trim();
            for (int j = 1; j < words.Length; j++)
            {
                var text = words[j].Trim().Replace('-', '\n').Replace('*', ',');
                // A row with more cells than the header throws here, and a repeated id throws on
                // Add.
                UnitySingleton<Localizer>.Instance.lookUp[languages[j]].Add(textId, text);
            }
        }
    }

    public static string GetLanguageCode(SystemLanguage language)
    {
        switch (language)
        {
            case SystemLanguage.Arabic:      return Arabic;
            case SystemLanguage.English:     return English;
            case SystemLanguage.French:      return French;
            case SystemLanguage.German:      return German;
            case SystemLanguage.Japanese:    return Japanese;
            case SystemLanguage.Korean:      return Korean;
            case SystemLanguage.Portuguese:  return Portuguese;
            case SystemLanguage.Russian:     return Russian;
            case SystemLanguage.Spanish:     return Spanish;
            case SystemLanguage.Turkish:     return Turkish;
            // Any system language without a mapping falls back to English.
            default:                         return English;
        }
    }
}
