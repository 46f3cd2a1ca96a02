/*
 * Defines the saved player state and a singleton that keeps one PlayerData in memory. The
 * singleton loads that data lazily from a file in the persistent data path and writes it back on
 * Save and when the application quits. The file holds a fixed 17-byte header, one byte, one int,
 * the JSON of PlayerData as a length-prefixed string, and a final byte.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

using Pelnelin;

[Serializable]
public class PlayerData
{
    public long eventSequenceNo = 0;

    public int dataVersion = 8;
    public bool newInstall = true;
    public bool firstOpen = true;

    public string languageCode = "en";

    public bool hintTutorialShowed = false;

    public int lastLevel = 1;

    public int numberOfHints = 0;
    public List<int> hintUnlockedLevels = new List<int>();

    public bool soundOn = true;
    public bool musicOn = true;

    public bool adsRemoved = false;

    public bool policyAccepted;

    public int themeId = 0;
    public List<int> unlockedThemes = new List<int>();

    public int numberOfDiamonds = 0;

    public int dailyRewardLastDay = -1;
    public int dailyRewardCounter = 0;
}

[UnitySingleton(UnitySingletonAttribute.Type.CreateOnNewGameObject)]
public class DataManager : UnitySingleton<DataManager>
{
    public const string FILE_NAME = "burn.data";

    const int HEADER_SIZE = 17;

    [SerializeField]
    PlayerData data;

    public static string FilePath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, FILE_NAME);
        }
    }

    /// <summary>
    /// Reading Data loads the file on first use.
    /// </summary>
    public static PlayerData Data
    {
        get
        {
            if (Instance.data == null)
                Load();

            return Instance.data;
        }
    }

    public static void Save()
    {
        // Write(int) puts out 4 bytes, so the five header writes take 1 + 4 × 4 = 17 bytes,
        // matching HEADER_SIZE. Write(string) adds the length prefix that ReadString in Load
        // depends on.
        string json = JsonUtility.ToJson(Instance.data);

        using (BinaryWriter writer = new BinaryWriter(File.Create(FilePath)))
        {
            writer.Write((byte)0);
            writer.Write(1);
            writer.Write(-1);
            writer.Write(1);
            writer.Write(0);

            writer.Write((byte)6);
            writer.Write(1);
            writer.Write(json);

            writer.Write((byte)11);
        }
    }

    public static void Load()
    {
        // Returns at once if data is already in memory, so a second Load does not re-read the
        // file.
        if (Instance.data != null)
            return;

        Instance.data = new PlayerData();

        if (File.Exists(FilePath))
        {
            using (BinaryReader reader = new BinaryReader(File.Open(FilePath, FileMode.Open)))
            {
                reader.ReadBytes(HEADER_SIZE);
                reader.ReadByte();
                reader.ReadInt32();

                string json = reader.ReadString();

                // FromJsonOverwrite keeps the PlayerData defaults for any field missing from the
                // JSON. The trailing byte written by Save is never read.
                JsonUtility.FromJsonOverwrite(json, Instance.data);
            }
        }
    }

    public static void Reset()
    {
        if (File.Exists(FilePath))
        {
            File.Delete(FilePath);
        }

        Instance.data = new PlayerData();
    }

    void OnApplicationQuit()
    {
        Save();
    }
}
