/*
 * Picks the next locked reward to grant from an ordered list of ChapterGift assets, checking
 * unlock state in TornevelData. ChapterGiftPopup then unlocks and shows the gift that is returned.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using TMPro;
using Pelnelin;

[CreateAssetMenu(fileName = "ChapterGift", menuName = "Burn/ChapterGift")]
public class ChapterGift : ScriptableObject
{
    public enum Type
    {
        Theme,
        Pack
    }

    public Type type;
    public string packId;
    public Sprite previewSprite;

    /// <summary>
    /// Only Theme gifts read themeId, and only Pack gifts read packId.
    /// </summary>
    public int themeId = -1;
}

[UnitySingleton(UnitySingletonAttribute.Type.LoadedFromResources, false, "ChapterGiftManager")]
public class ChapterGiftManager : UnitySingleton<ChapterGiftManager>
{
    public ChapterGift[] chapterGifts;

    public ChapterGift GetNextGift()
    {
        // Every pack other than journey_pack counts as a story pack, and journey_pack gets no gift
        // at its level 5.
        bool isStoryPack = CustomSceneManager.CurrentPack != "journey_pack";

        if (!isStoryPack && CustomSceneManager.CurrentLevel == 5)
            return null;

        // Story packs take the first locked pack gift first. Only once every pack gift is unlocked
        // can the second loop reach a theme. Other packs simply take the first locked gift of
        // either type in array order, and every pack gets null when all gifts are unlocked.
        if(isStoryPack)
        {
            for (int i = 0; i < chapterGifts.Length; i++)
            {
                if (chapterGifts[i].type == ChapterGift.Type.Pack)
                {
                    if (!TornevelData.IsPackUnlocked(chapterGifts[i].packId))
                        return chapterGifts[i];
                }
            }
        }

        for (int i = 0; i < chapterGifts.Length; i++)
        {
            if (chapterGifts[i].type == ChapterGift.Type.Theme)
            {
                if (!TornevelData.IsThemeUnlocked(chapterGifts[i].themeId))
                    return chapterGifts[i];
            }

            if (chapterGifts[i].type == ChapterGift.Type.Pack)
            {
                if(!TornevelData.IsPackUnlocked(chapterGifts[i].packId))
                    return chapterGifts[i];
            }
        }


        return null;
    }
}
