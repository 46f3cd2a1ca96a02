/*
 * Waits one frame so the layout components can place everything. It then disables all active
 * vertical layout groups, grid layout groups and content size fitters, leaving elements where they
 * were laid out and stopping further layout work.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelMenuUIOptimizer : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return null;
        var layoutGroups = FindObjectsOfType<VerticalLayoutGroup>();
        foreach (var layoutGroup in layoutGroups)
        {
            layoutGroup.enabled = false;
        }

        var gridLayoutGroups = FindObjectsOfType<GridLayoutGroup>();
        foreach (var gridLayoutGroup in gridLayoutGroups)
        {
            gridLayoutGroup.enabled = false;
        }

        var contentSizeFitters = FindObjectsOfType<ContentSizeFitter>();
        foreach (var contentSizeFitter in contentSizeFitters)
        {
            contentSizeFitter.enabled = false;
        }
    }
}
