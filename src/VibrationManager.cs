using Pelnelin;
using UnityEngine;

/// <summary>
/// Device vibration for impacts and successes, only while vibration is on.
/// </summary>
[UnitySingleton(UnitySingletonAttribute.Type.CreateOnNewGameObject)]
public class VibrationManager : UnitySingleton<VibrationManager>
{
    public void TriggerLightImpact()
    {
        Vibrate("light impact");
    }

    public void TriggerMediumImpact()
    {
        Vibrate("medium impact");
    }

    public void TriggerSuccess()
    {
        Vibrate("success");
    }

    void Vibrate(string kind)
    {
        if (!TornevelData.VibrationOn)
            return;
        Debug.Log("Vibration: " + kind);
        Handheld.Vibrate();
    }
}
