/*
 * Wraps DalDataManager's key-value storage in typed, named accessors for pack progress, theme and
 * hint unlocks, currency, settings and one-time flags. Per-pack keys are the pack id plus a
 * suffix, and a pack's unlock flag uses the bare pack id as its key. Getters return a default when
 * nothing is stored, and setters write straight through without saving; callers such as
 * HintTutorial call DalDataManager.Save themselves.
 */
using Pelnelin;
using UnityEngine;

public static class TornevelData
{
    public const string PackIdJourney = "journey_pack";
    public const string PackIdExpert = "expert_pack";
    public const string PackIdExpert2 = "expert_pack_2";
    public const string PackIdExpert3 = "expert_pack_3";
    public const string PackIdExpert4 = "expert_pack_4";
    public const string PackIdLimited = "limited_pack";
    public const string PackIdGenerate = "generate_pack";
    public const string PackIdRelocate = "relocate";

    /// <summary>
    /// Lists every pack id constant declared above, in declaration order.
    /// </summary>
    public static readonly string[] PackIds = new string[] 
    {
        PackIdJourney, 
        PackIdExpert,  
        PackIdExpert2,  
        PackIdExpert3,  
        PackIdExpert4,  
        PackIdLimited, 
        PackIdGenerate,  
        PackIdRelocate
    };

    /// <summary>
    /// For example, "journey_pack" becomes "journey_pack_last_level".
    /// </summary>
    static string KeyLastLevel(string packName)
    {
        return packName + "_last_level";
    }
    static string KeyHintUnlockedLevels(string packName)
    {
        return packName + "_hint";
    }    

    /// <summary>
    /// Defaults to 1, so a pack with no stored progress has its first level open.
    /// </summary>
    public static int LastUnlockedLevel(string packName)
    {
        return DalDataManager.GetInt(KeyLastLevel(packName), 1);
    }

    /// <summary>
    /// Unlock level.
    /// </summary>
    /// <returns>True if new level.</returns>
    public static bool UnlockLevel(string packName, int levelNo)
    {   
        // Progress only moves forward. With 3 stored, unlocking 2 keeps 3 and returns false;
        // unlocking 5 stores 5 and returns true.
        var lastLevel = DalDataManager.GetInt(KeyLastLevel(packName), 1);
        DalDataManager.SetInt(KeyLastLevel(packName), Mathf.Max(lastLevel, levelNo));
        return levelNo > lastLevel;
    }

    public static void UnlockTheme(int themeId)
    {
        var unlockedThemes = DalDataManager.GetIntList("unlocked_themes");

        // The Contains check keeps each theme id at most once in the list.
        if (unlockedThemes.Contains(themeId))
            return;

        unlockedThemes.Add(themeId);
    }
    public static bool IsThemeUnlocked(int themeId)
    {
        var unlockedThemes = DalDataManager.GetIntList("unlocked_themes");

        return unlockedThemes.Contains(themeId);
    }

    public static void UnlockHint(string packName, int levelNo)
    {
        var hintUnlockedLevels = DalDataManager.GetIntList(KeyHintUnlockedLevels(packName));

        // The Contains check keeps each level number at most once in the pack's hint list.
        if (hintUnlockedLevels.Contains(levelNo))
            return;

        hintUnlockedLevels.Add(levelNo);
    }
    public static bool IsHintUnlocked(string packName, int levelNo)
    {
        var hintUnlockedLevels = DalDataManager.GetIntList(KeyHintUnlockedLevels(packName));

        return hintUnlockedLevels.Contains(levelNo);
    }

    public static bool IsPackUnlocked(string packId)
    {
        // The journey pack counts as unlocked without any stored flag. Other packs read a bool
        // stored under their own id, defaulting to false.
        return  packId == TornevelData.PackIdJourney
                || DalDataManager.GetBool(packId, false);
    }
    public static bool IsPackCompleted(string packId)
    {
        // A pack with 20 levels counts as completed once its last unlocked level reaches 20.
        return LastUnlockedLevel(packId) >= CustomSceneManager.LevelList(packId).NumberOfLevels;
    }

    public static void UnlockPack(string packId)
    {
        DalDataManager.SetBool(packId, true);
    }

    public static int NumberOfDiamonds
    { 
        get { return DalDataManager.GetInt("number_of_diamonds"); }
        set { DalDataManager.SetInt("number_of_diamonds", value); }
    }

    public static int NumberOfHints
    { 
        get { return DalDataManager.GetInt("number_of_hints"); }
        set { DalDataManager.SetInt("number_of_hints", value); }
    }

    public static string LanguageCode
    { 
        // When no language has been stored, the code is derived from the device's system language
        // through Localizer.
        get { return DalDataManager.GetString("language_code", Localizer.GetLanguageCode(Application.systemLanguage)); }
        set { DalDataManager.SetString("language_code", value); }
    }

    public static bool SoundOn
    {
        // Sound, music and vibration all default to on until a value is stored.
        get { return DalDataManager.GetBool("sound_on", true);}
        set { DalDataManager.SetBool("sound_on", value); }
    }
    public static bool MusicOn
    {
        get { return DalDataManager.GetBool("music_on", true);}
        set { DalDataManager.SetBool("music_on", value); }
    }
    public static bool VibrationOn
    {
        get { return DalDataManager.GetBool("vibration", true);}
        set { DalDataManager.SetBool("vibration", value); }
    }

    public static bool AdsRemoved
    {
        get { return DalDataManager.GetBool("ads_removed");}
        set { DalDataManager.SetBool("ads_removed", value); }
    }

    public static long EventSeqNo
    {
        get { return DalDataManager.GetLong("event_seq_no"); }
        set { DalDataManager.SetLong("event_seq_no", value); }
    }

    /// <summary>
    /// DataVersion reads as 8 when nothing is stored under data_version.
    /// </summary>
    const int DataVersionDef = 8;
    public static int DataVersion
    {
        get { return DalDataManager.GetInt("data_version", DataVersionDef); }
        set { DalDataManager.SetInt("data_version", value); }
    }

    public static bool PolicyAccepted
    { 
        get { return DalDataManager.GetBool("policy_accepted", false); }
        set { DalDataManager.SetBool("policy_accepted", value); }
    }

    public static bool HintTutorialShowed
    { 
        get { return DalDataManager.GetBool("hint_tutorial_showed", false); }
        set { DalDataManager.SetBool("hint_tutorial_showed", value); }
    }

    public static bool FirstOpen
    {
        // FirstOpen and NewInstall read as true until something stores false.
        get { return DalDataManager.GetBool("first_open", true); }
        set { DalDataManager.SetBool("first_open", value); }
    }

    public static bool NewInstall
    {
        get { return DalDataManager.GetBool("new_install", true); }
        set { DalDataManager.SetBool("new_install", value); }
    }

    public static int ThemeId
    {
        get { return DalDataManager.GetInt("theme_id", 0); }
        set { DalDataManager.SetInt("theme_id", value); }
    }    

    public static int DailyRewardCounter
    {
        get { return DalDataManager.GetInt("daily_reward_counter", 0); }
        set { DalDataManager.SetInt("daily_reward_counter", value); }
    }  
    public static int DailyRewardLastDay
    {
        // The last day defaults to -1, while the reward counter starts at 0.
        get { return DalDataManager.GetInt("daily_reward_last_day", -1); }
        set { DalDataManager.SetInt("daily_reward_last_day", value); }
    }      

    public static int NumberOfCompletedLevels
    {
        get { return DalDataManager.GetInt("number_of_completed_levels", 0); }
        set { DalDataManager.SetInt("number_of_completed_levels", value); }
    }   
}
