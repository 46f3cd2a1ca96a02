/*
 * Plays the levels of a LevelList one after another. Each level is built under a fresh container
 * and slides down from 5 units above into place, while leftover explosion particles are pulled
 * down the same distance. A per-frame tracker then watches the shape group. When no points remain,
 * the next level loads. When nothing burns, no explosions exist, and either the fires are spent or
 * every shape is non-flammable, GameOver runs, which only logs. After the last level the sequence
 * stops with a log.
 */
using System.Collections;
using System.Collections.Generic;
using Pelnelin;
using UnityEngine;

public class Challenge : MonoBehaviour
{

    public LevelList levelList;
    private int levelNo = 1;
    private GameObject levelContainer;
    public FireManager fireManager;

    private ShapeGroup shapeGroup;

    private void Awake()
    {
        shapeGroup = ShapeGroup.GetShapeGroup(ShapeGroup.Id.Default);
        Instantiate(GameThemeManager.Theme.particleControllerPrefab);
        // Starts at 0 because LoadNextLevel increments before loading, so the first load is level
        // 1.
        levelNo = 0;
        StartCoroutine(LoadNextLevel());        
    }

    IEnumerator LoadNextLevel()
    {
        // Every level starts with one fire, and the previous container is destroyed before the
        // level number advances.
        fireManager.numberOfFires = 1;
        SoundEffectController.ResetCounter();
        Destroy(levelContainer);
        levelNo++;
        // One past the last level ends the run without building a container or starting a tracker.
        if (levelNo == levelList.NumberOfLevels + 1)
        {
            Debug.Log("Challenge Completed!");
            yield break;
        }
        levelContainer = new GameObject("LevelContainer");
        LevelDeserializer.DeserializeLevelParented(levelList.GetLevelInfo(levelNo).LevelData, levelContainer.transform);

        float distance = 5;
        float duration = 0.5f;

        // Runs alongside the slide, so both take the same 0.5 s and move the same 5 units
        // downward.
        StartCoroutine(RemoveExplotions(distance, duration));
        
        levelContainer.transform.position = Vector3.up * distance;
        var containerPosInter = new DalInterpolationV2(levelContainer.transform.position, Vector2.zero,
            DalEasing.SmoothStart3Stop3);

        yield return DalCoroutines.PlayAnimationLoop(duration, nTime =>
        {
            levelContainer.transform.position = containerPosInter.Interpolate(nTime);
            return true;
        });
        
        //Track the gameStatus
        StartCoroutine(TrackGameState());

        yield return null;
    }

    IEnumerator RemoveExplotions(float distance, float duration)
    {
        List<ExplosionInfo>  explotionInfos= new List<ExplosionInfo>();
        // Collects the particle controller's explosion infos before the Explosion objects are
        // destroyed. Each info is then set to merge toward a point 5 units below its center, with
        // its remaining time counted from 1 down to 0 over the duration.
        UnitySingleton<ParticleController>.Instance.GetExpInfos(explotionInfos);
        
        
        var explosions = FindObjectsOfType<Explosion>();

        foreach (var explosion in explosions)
        {
            Destroy(explosion.gameObject);
        }
        

        
        foreach (var expInfo in explotionInfos)
        {
            expInfo.absorbed = false;
            expInfo.merge = true;
            expInfo.mergePos = new Vector2[] {expInfo.center + Vector2.down * distance};
            expInfo.remainingNormalizedTime = 1;
        }
        
        
        yield return DalCoroutines.PlayAnimationLoop(duration, (nTime =>
        {
            foreach (var expInfo in explotionInfos)
            {
                expInfo.remainingNormalizedTime = 1 - nTime;
            }
            
            
            return true;
        }));
    }
    
    

    IEnumerator GameOver()
    {
        Debug.Log("GameOver");
        yield return null;
    }

    IEnumerator TrackGameState()
    {
        
        yield return null;
        // this != null uses Unity's destroyed-object check, so the loop ends once the component is
        // destroyed or disabled.
        while (this != null && enabled)
        {
            //Level Complete
            var levelComplete = !shapeGroup.AnyPoints();
            // Neither outcome is acted on during a scene transition. Loading the next level exits
            // this tracker, and LoadNextLevel starts a new one after its slide finishes.
            if (levelComplete && !CustomSceneManager.TransitionFlag)
            {
                StartCoroutine(LoadNextLevel());
                yield break;
            }


            

            //GameOver
            bool gameOver1 = !shapeGroup.AnyBurningPoints() &&
                             shapeGroup.FireManager.numberOfFires == 0 && 
                             Explosion.NumberOfExplotion == 0;

            bool gameOver2 = !shapeGroup.AnyBurningPoints() && 
                             Explosion.NumberOfExplotion == 0 &&
                             shapeGroup.GetNumberOfShapes() == shapeGroup.GetNumberOfNonFlammableShapes();

            
            
            // Both conditions require no burning points and no live explosions. The first adds
            // that no fires remain, the second that every shape is non-flammable, so play also
            // ends with fires left when nothing can catch.
            bool gameOver = gameOver1 || gameOver2;
            if (gameOver && !CustomSceneManager.TransitionFlag)
            {
                StartCoroutine(GameOver());
                yield break;
            }

            yield return null;
        }
    }
}
