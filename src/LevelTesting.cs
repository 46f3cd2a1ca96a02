/*
 * Unity play-mode test that additively loads the first level scene, activates it only after
 * loading reaches 0.9, makes it the active scene, spawns a marker object and then idles twenty
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.TestTools;
using UnityEngine.SceneManagement;
 
public class LevelTesting
{
    [UnityTest, Timeout(int.MaxValue)]
    public IEnumerator LevelTests()
    {
        string firstLevelPath = "Assets/_Game/Scenes/Levels/1.unity";

        var testScene = SceneManager.GetActiveScene();

        var asyncOperation = SceneManager.LoadSceneAsync(firstLevelPath, LoadSceneMode.Additive);
        asyncOperation.allowSceneActivation = false;

        // While allowSceneActivation is false, Unity holds progress at 0.9, so this loop waits
        // until the scene is loaded but not yet activated.
        while (asyncOperation.progress < 0.9f)
        {
            yield return null;
        }

        asyncOperation.allowSceneActivation = true;
        yield return asyncOperation;
        
        // New GameObjects go into the active scene, so this puts the object below into the level
        // rather than the test scene.
        SceneManager.SetActiveScene(SceneManager.GetSceneByPath(firstLevelPath));

        new GameObject("TESTO");

        yield return new WaitForSeconds(20); 
    }
}
