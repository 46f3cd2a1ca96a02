/*
 * Starts the Facebook SDK and reports an app activation at startup and on each resume. If the SDK
 * is not ready, it initializes first, and activation waits for the init callback.
 */
using UnityEngine;
using Facebook.Unity;
using Pelnelin;

[UnitySingleton(UnitySingletonAttribute.Type.CreateOnNewGameObject)]
public class FacebookSDKManager : UnitySingleton<FacebookSDKManager>  
{
    #region Functions - OnAwake(), OnInitialized(), OnApplicationPause(bool pauseStatus)
    protected override void OnAwake()
    {
        if (FB.IsInitialized)
            FB.ActivateApp();
        else
            FB.Init(OnInitialized);
    }

    private void OnInitialized()
    {
        // Init can finish without succeeding, so the state is checked again before activating.
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
            Debug.Log("Facebook: Activate App");
        }
        else
        {
            Debug.Log("Facebook: Failed to Initialize the Facebook SDK");
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Only a resume (pauseStatus false) triggers activation; going to the background does
        // nothing.
        if (!pauseStatus)
        {
            if (FB.IsInitialized)
                FB.ActivateApp();
            else
                FB.Init(OnInitialized);
        }
    } 
    #endregion
}
