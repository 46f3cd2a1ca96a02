using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Everything the editor and the player would provide: art, prefabs, assets and scenes. Tests call
/// RegisterAll, each in a fresh load of the game, to drive the same wiring as the host.
/// </summary>
public static class HostSetup
{
    public const string StartScene = "MainMenu";

    public static void RegisterAll()
    {
        Simulation.Asset(() =>
        {
            var texture = new Texture2D(4, 4);
            Builder.Art = Sprite.Create(texture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            Builder.Art.name = "Blank";
            Prefabs.Register();
            Assets.Register();
            return 0;
        });
        Scenes.Register();
    }

    /// <summary>
    /// Opens the start scene and runs its first frames, as the player does on launch.
    /// </summary>
    public static void Start(string scene = StartScene)
    {
        SceneManager.LoadScene(scene);
        Simulation.Step();
        Simulation.Step();
    }
}
