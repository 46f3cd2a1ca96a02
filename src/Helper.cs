/*
 * Spawns the finger tutorial on repeat plays of early journey_pack levels. The last level and a
 * countdown live in static fields, so they outlast this component between loads.
 */
using UnityEngine;

public class Helper : MonoBehaviour
{

    public GameObject fingerTutorialPrefab;

    static int lastLevel = -1;
    static int counter = -1;

    public const int LastHelpLevel = 5;


    void Awake()
    {
        var level = CustomSceneManager.CurrentLevel;

        if (CustomSceneManager.CurrentPack != "journey_pack" 
             || level > LastHelpLevel)
            return;

        if (level != lastLevel)
        {
            lastLevel = level;
            // With counter at 1, the next load of the same level drops it to 0 and spawns the
            // tutorial. Later replays keep it at or below zero, so they spawn it too.
            counter = 1; // Show every x plays
        }
        else
        {
            counter--;
            if (counter <= 0)
            {
                Instantiate(fingerTutorialPrefab);
            }
        }
    }
}
