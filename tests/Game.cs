using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;

/// <summary>
/// Test steps through the host's own wiring: its scenes and prefabs, its typed commands, the frame
/// loop; and what a test reads back: objects by name, texts, the log.
/// </summary>
public static class Game
{
    public static readonly List<string> Log = new List<string>();

    public static string NewDataPath()
    {
        return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    }

    /// <summary>
    /// Registers what the editor and player provide, collects the log, then opens the scene (with
    /// the pack's level when given) as the player does on launch.
    /// </summary>
    public static void Start(string scene = HostSetup.StartScene, int level = 0, string pack = TornevelData.PackIdJourney)
    {
        Register();
        if (level > 0)
        {
            CustomSceneManager.CurrentPack = pack;
            CustomSceneManager.CurrentLevel = level;
        }
        HostSetup.Start(scene);
    }

    public static void Register()
    {
        HostSetup.RegisterAll();
        Application.logMessageReceived += (condition, stackTrace, type) => Log.Add(condition);
    }

    /// <summary>
    /// One typed host command; it must have had nothing to complain about.
    /// </summary>
    public static void Do(string command)
    {
        Assert.Equal("", Commands.Run(command));
    }

    public static void Tap(float x, float y)
    {
        Do(FormattableString.Invariant($"tap {x} {y}"));
    }

    public static void Click(string button)
    {
        Do("click " + button);
    }

    public static void Wait(float seconds)
    {
        Simulation.Run(seconds);
    }

    /// <summary>
    /// Runs frames until the condition holds, failing after the given seconds of game time.
    /// </summary>
    public static void WaitFor(Func<bool> condition, float seconds = 10, string what = "condition")
    {
        for (float t = 0; !condition(); t += Simulation.FrameTime)
        {
            Assert.True(t < seconds, "timed out waiting for " + what);
            Simulation.Step();
        }
    }

    public static string Scene => SceneManager.GetActiveScene().name;

    public static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    public static T Find<T>(string name) where T : Component
    {
        var go = GameObject.Find(name);
        return go == null ? null : go.GetComponent<T>();
    }

    public static bool Exists(string name)
    {
        return GameObject.Find(name) != null;
    }

    /// <summary>
    /// The text of an active Text or TextMeshProUGUI by object name.
    /// </summary>
    public static string Text(string name)
    {
        var go = GameObject.Find(name);
        Assert.True(go != null, "no active object " + name);
        var text = go.GetComponent<Text>();
        return text != null ? text.text : go.GetComponent<TMPro.TextMeshProUGUI>().text;
    }

    public static bool Logged(string part)
    {
        return Log.Any(line => line.Contains(part));
    }

    public static int Count<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectsOfType<T>().Length;
    }

    public static ShapeBehaviour[] Shapes()
    {
        return UnityEngine.Object.FindObjectsOfType<ShapeBehaviour>();
    }

    public static int Fires => ShapeGroup.GetShapeGroup(ShapeGroup.Id.Default).FireManager.numberOfFires;

    /// <summary>
    /// Taps where the current level's hint number index lies.
    /// </summary>
    public static void TapHint(int index)
    {
        var hint = CustomSceneManager.LevelList(CustomSceneManager.CurrentPack).GetLevelInfo(CustomSceneManager.CurrentLevel).LevelData.hints[index];
        Tap(hint.position.x, hint.position.y);
    }

    public static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    public static object GetField(object target, string field)
    {
        return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    /// <summary>
    /// What the store gave IAPManager for a product: its price and currency.
    /// </summary>
    public static ProductMetadata Product(string product)
    {
        var store = (IStoreController)GetField(IAPManager.Instance, "storeController");
        return store.products.WithID(product).metadata;
    }

    /// <summary>
    /// Writes the save store now, as the game does after a change, for the next start to read.
    /// </summary>
    public static void Save()
    {
        Pelnelin.DalDataManager.Save();
    }
}
