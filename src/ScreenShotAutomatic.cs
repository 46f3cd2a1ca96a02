/*
 * On Space, captures a screenshot of every level in the list. For each one the active scene
 * reloads, the level is deserialized without a parent, and the screen is saved as level_N.png,
 * with a frame between each step.
 */
using System.Collections;
using Pelnelin;
using UnityEngine;
using UnityEngine.SceneManagement;

[UnitySingleton(UnitySingletonAttribute.Type.ExistsInScene)]
public class ScreenShotAutomatic : UnitySingleton<ScreenShotAutomatic>
{
    public LevelList levelList;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            StartCoroutine(CaptureLevels());
        }
    }

    IEnumerator CaptureLevels()
    {
        for(var i = 1; i <= levelList.NumberOfLevels; i++)
        {
            
            // LoadScene takes effect on the next frame, so the yield lets the fresh scene replace
            // the old one before the level is added.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            yield return null;
            LevelDeserializer.DeserializeLevelParented(levelList.GetLevelInfo(i).LevelData);
            yield return null;
            Debug.Log("Capture");
            ScreenCapture.CaptureScreenshot("level_" + i + ".png");
            yield return null;
        }



    }
}
