/*
 * Decides when an inter is due using a counter persisted through DalDataManager, and holds a pause
 * count shared by all callers: Paused is true whenever pauseCounter is non-zero.
 */
using UnityEngine;
using Pelnelin;

public static class GameState
{
    private const int LastAdFreeLevel = 4;

    private static int InterCounter
    {
        get
        {
            return DalDataManager.GetInt("inter_counter", LastAdFreeLevel);
        }
        set
        {
            DalDataManager.SetInt("inter_counter", value);
        }
    }
    public static int pauseCounter = 0;
    public static bool Paused { get { return pauseCounter != 0; } }

    public static bool IsInterTime()
    {
        if(CustomSceneManager.CurrentPack == "journey_pack" && CustomSceneManager.CurrentLevel <= LastAdFreeLevel)
        {
            // Never show inter before last adfree level
            return false;
        }

        // Each call past the journey_pack opening levels bumps the counter. A stored 3 becomes 4,
        // meets LastAdFreeLevel, resets to 0 and returns true, so every fourth such call returns
        // true. Both branches save.
        InterCounter++;
        if(InterCounter >= LastAdFreeLevel)
        {
            InterCounter = 0;
            DalDataManager.Save();
            return true;

        }
        DalDataManager.Save();
        return false;
    }
}
