/*
 * Pairs a level's JSON asset with extra prefabs, parsing the JSON into LevelData on first access
 * and caching it in a non-serialized field.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelInfo
{
    public const int UnAssignedLevelNo = -1;
    public TextAsset levelJson;
    public GameObject[] extraPrefabs;
    

    [NonSerialized]
    private LevelData data;
	public LevelData LevelData
    {
        get
        {
            if (data == null)
            {
                data = JsonUtility.FromJson<LevelData>(levelJson.text);
            }
            return data;
        }
    }
}
