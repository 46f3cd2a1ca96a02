using Pelnelin;
using UnityEngine;

/// <summary>
/// World size of what the main camera shows; the background spans several camera widths.
/// </summary>
[UnitySingleton(UnitySingletonAttribute.Type.CreateOnNewGameObject)]
public class SlideCamera : UnitySingleton<SlideCamera>
{
    public float CameraWidth => Camera.main.DalSize().x;
    public float CameraHeight => Camera.main.DalSize().y;
}
