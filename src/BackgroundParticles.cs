/*
 * Keeps an instance of the current theme's background prefab under a singleton that follows the
 * main camera each LateUpdate. The position is shifted sideways by a small offset taken from
 * gyroscope tilt. The instance is created in Awake and rebuilt on each theme change event while
 * the component is enabled. Update turns device tilt into offset.x, which LateUpdate adds to the
 * camera position.
 */
using Pelnelin;
using UnityEngine;

[UnitySingleton(UnitySingletonAttribute.Type.CreateOnNewGameObject)]
public class BackgroundParticles : UnitySingleton<BackgroundParticles>
{
    private GameObject background;

    private Gyroscope gyroscope;

    private Vector2 offset = Vector2.zero;

    protected override void OnAwake()
    {
        UpdateBackground();
        gyroscope = Input.gyro;

        if (SystemInfo.supportsGyroscope)
        {
            gyroscope.enabled = true;
        }
        else
        {
            gyroscope.enabled = false;
        }
    }

    void Update()
    {
        if (gyroscope.enabled)
        {
            // Euler x is folded to a 0–180 degree tilt with a sign, scaled to 0–1 and capped at
            // 0.1. For example, x = 10 gives -0.056, x = 350 gives +0.056, and any tilt past 18
            // degrees either way saturates at ±0.1.
            float add = -1;
            float x = gyroscope.attitude.eulerAngles.x;
            if (x > 180)
            {
                x = 360 - x;
                add = 1;
            }
            x /= 180;
            
            offset.x = add * Mathf.Min(0.1f, x);     
        }
    }

    void LateUpdate()
    {
        var camPos = Camera.main.transform.position;
        UpdatePos(camPos);
    }

    public void UpdatePos(Vector3 cameraPos)
    {
        transform.SetXY(cameraPos.x + offset.x, cameraPos.y + offset.y);
    }


    private void OnEnable()
    {
        GameThemeManager.EventThemeChange += UpdateBackground;
    }

    private void OnDisable()
    {
        GameThemeManager.EventThemeChange -= UpdateBackground;
    }


    private void UpdateBackground()
    {

        if (background != null)
        {
            Destroy(background);
        }

        background = Instantiate(GameThemeManager.Theme.backgroundPrefab, transform);



    }
}
