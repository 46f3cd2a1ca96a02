/*
 * Stores levels in a 0-based list addressed by 1-based numbers. GetLevelInfo(1) returns levels[0],
 * numbers outside 1..Count log an error and return null, and each lookup writes the number into
 * the cached LevelData.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelList", menuName = "Burn/LevelList")]
public class LevelList : ScriptableObject
{

    public List<LevelInfo> levels = new List<LevelInfo>();

    public LevelInfo GetLevelInfo(int levelNo)
    {
        
        int idx = levelNo - 1;
        if (idx >= levels.Count || idx < 0)
        {
            Debug.LogError("Index out of bounds! Level Idx" + idx);
            return null;
        }

        levels[idx].LevelData.levelNo = levelNo;
        return levels[idx];
    }
    
    public int NumberOfLevels => levels.Count;

    
}
