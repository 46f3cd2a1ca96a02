/*
 * An asset that holds the chapters of a pack in order, each covering an inclusive range of levels.
 * Lookups map a level number to its chapter and stamp the chapter's array index on it as they
 * return it.
 */
using UnityEngine;
using Pelnelin;

[CreateAssetMenu(fileName = "ChapterList", menuName = "Burn/ChapterList")]
public class ChapterList : ScriptableObject
{
    [System.Serializable]
    public class Chapter
    {
        public Sprite chapterIcon;
        public string chapterName;
        public int firstLevel;
        public int lastLevel;

        [System.NonSerialized] public int chapterIdx;

        public int NumberOfLevels { get { return lastLevel - firstLevel + 1; } }

        public int GetNumberOfCompletedLevels(int lastUnlockedLevelNo)
        {
            // Counts the levels below the last unlocked one: with levels 11 to 20, a last unlocked
            // level of 15 gives 4, 25 is capped at 10 and 5 floors at 0.
            return Mathf.Max(0, Mathf.Min(lastUnlockedLevelNo - firstLevel, NumberOfLevels));
        }

        public bool IsChapterComplete(int lastCompletedLevelNo)
        {
            if (lastCompletedLevelNo >= lastLevel)
            {
                return true;
            }
            return false;
        }
    }

    public Chapter[] chapters;

    /// <summary>
    /// Returns the first chapter whose lastLevel is at least levelNo, so chapters must be in
    /// ascending order; levels past the end map to the last chapter.
    /// </summary>
    int GetChapterIndex(int levelNo)    
    {
        for(int i = 0; i < chapters.Length; i++)
        {
            if (levelNo <= chapters[i].lastLevel)
            {
                return i;
            }
        }
        return chapters.Length - 1;
    }

    public Chapter GetChapterWithLevelNo(int levelNo)
    {
        var idx = GetChapterIndex(levelNo);
        return GetChapterWithChapterIdx(idx);
    }

    public Chapter GetChapterWithChapterIdx(int chapterIdx)
    {
        // chapterIdx is not serialized, so it is only valid on chapters fetched through this
        // method.
        chapters[chapterIdx].chapterIdx = chapterIdx;
        return chapters[chapterIdx];
    }

    public int NumberOfChapters { get { return chapters.Length; } }
}
