/*
 * Builds an 11 by 11 grid of levels around the origin, then on Space zooms the camera out to six
 * times its size over 15 seconds while fading in images and quote text near the end. A second
 * Space during the zoom fires Hint.EventShow and turns on solving. From then on, each FixedUpdate
 * sends a touch signal through LevelSolver for every active hint.
 */
using System.Collections;
using System.Collections.Generic;
using Pelnelin;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CinematicFadeIn : MonoBehaviour
{
    public LevelList levelList;
    public Image[] fadeInImages;
    public Text[] quoteText;
    public Camera cam;

    private Hint[] hints;
    private bool solve = false;

#pragma warning disable 0618
    void Awake()
    {
        Instantiate(GameThemeManager.Theme.particleControllerPrefab);

        var levelSize = new Vector3(5.5f, 9.777778f, 1);
        const int levelWidthCount = 5;
        const int levelHeightCount = levelWidthCount;
        for (var i = -levelWidthCount; i <= levelWidthCount; i++)
        {
            for(var j = -levelHeightCount; j <= levelHeightCount; j++)
            {
                // Level numbers run column by column from 1 to 121: i = -5, j = -5 gives 1; i = 0,
                // j = 0 gives 61; i = 5, j = 5 gives 121. The list therefore needs at least 121
                // levels.
                var no = (i + levelWidthCount) * (2 * levelWidthCount + 1) + (j + levelHeightCount) + 1;
                var container = new GameObject("Level" + no);
                var levelData = levelList.GetLevelInfo(no).LevelData;
                LevelDeserializer.DeserializeLevelParented(levelData, container.transform);
                container.transform.position = new Vector2(i * levelSize.x, j*levelSize.y);

            }            
        }
    }

#pragma warning restore 0618
    IEnumerator Start()
    {
        hints = FindObjectsOfType<Hint>();
        foreach (var hint in hints)
        {
            hint.hintBorder.GetComponent<Image>().color = new Color(0,0,0,0);
            hint.hintBorder.GetComponent<ImageColorThemeListener>().enabled = false;
            hint.hintCenter.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            hint.hintCenter.GetComponent<ImageColorThemeListener>().enabled = false;
        }

        
        while (!Input.GetKeyDown(KeyCode.Space))
        {
            yield return null;
        }
        
        // Waiting one more frame keeps the Space press that started the zoom from also being read
        // as the solve press inside the loop.
        yield return null;
        
        
        var camSizeInter = new DalInterpolation(cam.orthographicSize, cam.orthographicSize * 6, DalEasing.SmoothStart3Stop3);
        var fadeInInter = new DalInterpolation(0, 1, DalEasing.SmoothStop3);
        yield return DalCoroutines.PlayAnimationLoop(15, nTime =>
        {
            cam.orthographicSize = camSizeInter.Interpolate(nTime);

            if (Input.GetKeyDown(KeyCode.Space))
            {
                solve = true;
                DalEvent<Hint.EventShow>.Fire();
            }

            // Images fade over the last 40%: (nTime - 0.6) * 2.5 maps 0.6 to 0 and 1.0 to 1, so
            // nTime 0.8 gives an input of 0.5.
            if (nTime > 0.6f)
            {
                float alpha = fadeInInter.Interpolate((nTime - 0.6f) * 2.5f);
                foreach(var img in fadeInImages)
                    img.color = DalColor.ChangeAlpha(img.color, alpha);
            }
            
            // Quote text fades over the last 20%: (nTime - 0.8) * 5 reaches an input of 1 at the
            // end.
            if (nTime > 0.8f)
            {
                float alpha = fadeInInter.Interpolate((nTime - 0.8f) * 5);
                foreach(var text in quoteText)
                    text.color = DalColor.ChangeAlpha(text.color, alpha);
            }
            
            return true;
        });

    }

    private void FixedUpdate()
    {
        // hints is assigned in Start before solve can become true, so this loop never reads a null
        // array.
        if (!solve) return;
        for (int i = 0; i < hints.Length; i++)
        {
            if (hints[i].Active)
            {
                LevelSolver.SendTouchSignal(hints[i], Vector2.zero);
            }
        }
    }
}
