using Pelnelin;
using UnityEngine;

/// <summary>
/// Beats once per fixed step; the transform handles move on its ticks.
/// </summary>
[UnitySingleton(UnitySingletonAttribute.Type.CreateOnNewGameObject)]
public class MovementsPeriodController : UnitySingleton<MovementsPeriodController>
{
    public class TickEvent : DalEvent<TickEvent, Tick>
    {
    }

    public class Tick
    {
        public int number;
        public float deltaTime;
    }

    readonly Tick tick = new Tick();

    void FixedUpdate()
    {
        tick.number++;
        tick.deltaTime = Time.fixedDeltaTime;
        DalEvent<TickEvent, Tick>.Fire(tick);
    }
}
