/*
 * Pools level button objects. 700 inactive buttons are made at startup under the pool,
 * GetLevelButton hands out the most recently returned one or creates a fresh one when the pool is
 * empty, and ReleaseLevelButton hides a button and moves it back under the pool.
 */
using Pelnelin;
using System.Collections.Generic;
using UnityEngine;

[UnitySingletonAttribute(UnitySingletonAttribute.Type.LoadedFromResources, false, "LevelButtonPool")]
public class LevelButtonPool : UnitySingleton<LevelButtonPool>
{
    public GameObject levelButtonPrefab;

    Stack<GameObject> levelButtons = new Stack<GameObject>();

    protected override void OnAwake()
    {
        Fill();
    }

    public GameObject GetLevelButton()
    {
        if (levelButtons.Count == 0)
        {
            // Extra buttons are created without a parent and without deactivation, and they join
            // the pool only once released.
            return Instantiate(levelButtonPrefab);
        }

        var levelButton = levelButtons.Pop();
        levelButton.SetActive(true);
        return levelButton;
    }

    void Fill()
    {
        for (int i = 0; i < 700; i++)
        {
            var levelButton = Instantiate(levelButtonPrefab, transform);
            levelButton.SetActive(false);
            levelButtons.Push(levelButton);
        }
    }

    public void ReleaseLevelButton(GameObject levelButton)
    {
        levelButton.SetActive(false);
        levelButton.transform.SetParent(transform, false);
        levelButtons.Push(levelButton);        
    }
}
