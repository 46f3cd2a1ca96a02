/*
 * Turns single lines of a small text language into actions on the running game. The actions are
 * simulated mouse, key or button input, a direct write into an input field, a text report of the
 * scene, or a solver start. Run splits the line on whitespace and picks a handler by the first
 * word. Input handlers inject input and then advance the simulation with Simulation.Step or
 * Simulation.Run, so the effects are in place before the next command runs. Missing or unparsable
 * arguments come back as a reply that carries the Help line, so the exception does not escape.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The typed commands. Time only runs inside tap, drag, click, key, wait (and the load of scene);
/// Run returns what the command itself has to say, the log goes to standard output as it comes.
/// </summary>
public static class Commands
{
    public const string Help = "commands: scene NAME [PACK] [LEVEL] | tap X Y | drag X1 Y1 X2 Y2 SECONDS | click NAME | "
        + "type NAME TEXT | key KEY | wait SECONDS | look | solve [all] | quit";

    /// <summary>
    /// An empty reply means the command ran with nothing to report. Failures and reports come back
    /// as text.
    /// </summary>
    public static string Run(string line)
    {
        // A null separator array splits on any whitespace, and RemoveEmptyEntries makes runs of
        // spaces or tabs count as a single gap.
        var args = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (args.Length == 0 || args[0].StartsWith("#"))
            return "";
        // Too few words show up as IndexOutOfRangeException from args[n]. Text where a number
        // belongs shows up as FormatException, from float.Parse here or from int.Parse in Scene.
        // Both are caught below and turned into a usage reply.
        try
        {
            switch (args[0])
            {
                case "scene":
                    return Scene(args);
                case "tap":
                    return Tap(ParseNumber(args[1]), ParseNumber(args[2]));
                case "drag":
                    return Drag(ParseNumber(args[1]), ParseNumber(args[2]), ParseNumber(args[3]), ParseNumber(args[4]), ParseNumber(args[5]));
                case "click":
                    return Click(args[1]);
                case "type":
                    // The line is split again into at most three pieces so the text keeps its
                    // inner spaces: "type CommandField a b" writes "a b". With no text the third
                    // piece is missing, and the field is set to an empty string.
                    return Type(args[1], line.Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries).ElementAtOrDefault(2) ?? "");
                case "key":
                    return Key(args[1]);
                case "wait":
                    Simulation.Run(ParseNumber(args[1]));
                    return "";
                case "look":
                    return Look();
                case "solve":
                    return Solve(args.Length > 1 && args[1] == "all");
                case "quit":
                    Application.Quit();
                    return "";
            }
        }
        catch (IndexOutOfRangeException)
        {
            return "missing argument; " + Help;
        }
        catch (FormatException)
        {
            return "bad number; " + Help;
        }
        // Reached only when no case matched, because every case returns.
        return "unknown command; " + Help;
    }

    static float ParseNumber(string s)
    {
        // With the invariant culture a dot is always the decimal separator, whatever the machine's
        // locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            Simulation.Step();
    }

    static string Scene(string[] args)
    {
        // Loading is refused during a transition. The pack and level are written to
        // CustomSceneManager before LoadScene, so the new scene starts with them. Two frames then
        // run, the same two steps HostSetup.Start runs after its load.
        if (CustomSceneManager.TransitionFlag)
            return "in transition: wait, or click ContinueButton, first";
        if (args.Length > 2)
            CustomSceneManager.CurrentPack = args[2];
        if (args.Length > 3)
            CustomSceneManager.CurrentLevel = int.Parse(args[3]);
        SceneManager.LoadScene(args[1]);
        Frames(2);
        return "";
    }

    /// <summary>
    /// Commands take world coordinates, and the main camera turns them into the screen position the
    /// simulated mouse uses. A main camera must therefore exist for tap and drag.
    /// </summary>
    static Vector3 ScreenPoint(float x, float y)
    {
        return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
    }

    /// <summary>
    /// A tap takes two frames: one with button 0 held at the point and one after the release. Code
    /// that polls the mouse sees both the press and the release.
    /// </summary>
    static string Tap(float x, float y)
    {
        Input.SimulateMousePosition(ScreenPoint(x, y));
        Input.SimulateMouseButton(0, true);
        Simulation.Step();
        Input.SimulateMouseButton(0, false);
        Simulation.Step();
        return "";
    }

    static string Drag(float x1, float y1, float x2, float y2, float seconds)
    {
        Input.SimulateMousePosition(ScreenPoint(x1, y1));
        Input.SimulateMouseButton(0, true);
        Simulation.Step();
        // The move takes one frame per FrameTime of the requested duration, with at least one
        // frame. Step i puts the pointer at fraction i/n of the way, so for n = 4 it passes 0.25,
        // 0.5 and 0.75 and ends exactly on (x2, y2). A duration of 0 gives n = 1, so the pointer
        // jumps to the end in one frame. The press and the release each get a frame of their own.
        int n = Mathf.Max(1, Mathf.CeilToInt(seconds / Simulation.FrameTime));
        for (int i = 1; i <= n; i++)
        {
            Input.SimulateMousePosition(ScreenPoint(Mathf.Lerp(x1, x2, (float)i / n), Mathf.Lerp(y1, y2, (float)i / n)));
            Simulation.Step();
        }
        Input.SimulateMouseButton(0, false);
        Simulation.Step();
        return "";
    }

    static string Click(string name)
    {
        // Only the first button with that name that is active and interactable is clicked. On
        // failure the reply lists the buttons that could be clicked.
        var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.IsActive() && b.interactable);
        if (button == null || !EventSystem.SimulateClick(button))
            return "no active, enabled, interactable button " + name + "; " + Buttons();
        Frames(2);
        return "";
    }

    static string Type(string name, string text)
    {
        var field = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.name == name && f.IsActive());
        if (field == null)
            return "no active input field " + name;
        // The text is set directly and no frame runs, so any reaction waits for the next command
        // that advances time.
        field.text = text;
        return "";
    }

    static string Key(string key)
    {
        KeyCode code;
        // Key names are matched against KeyCode members without regard to case, so "escape" and
        // "Escape" give the same key.
        if (!Enum.TryParse(key, true, out code))
            return "no key " + key;
        Input.SimulateKeyDown(code);
        Frames(2);
        return "";
    }

    static string Solve(bool all)
    {
        if (SceneManager.GetActiveScene().name != "Game")
            return "solve works in the Game scene";
        // The static flag is set before the solver singleton is touched. The reply only reports
        // the start, and the solver plays during later waits.
        LevelSolver.testAll = all;
        Pelnelin.UnitySingleton<LevelSolver>.TouchInstance();
        return "solver started" + (all ? " for every level from " + CustomSceneManager.CurrentLevel : "") + "; wait to let it play";
    }

    /// <summary>
    /// Lists the buttons Click would accept, active and interactable, in the order
    /// FindObjectsOfType returns them.
    /// </summary>
    static string Buttons()
    {
        var names = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.IsActive() && b.interactable).Select(b => b.name);
        return "buttons: " + string.Join(", ", names);
    }

    static string Look()
    {
        var sb = new StringBuilder();
        // The camera size appears only when it differs from LevelViewSize, and the time scale only
        // when it is not 1. In the usual state the first line stays short.
        sb.AppendLine("scene " + SceneManager.GetActiveScene().name + ", theme " + GameThemeManager.Theme.name + ", pack " + CustomSceneManager.CurrentPack
            + ", level " + CustomSceneManager.CurrentLevel + ", time " + Time.unscaledTime.ToString("0.00", CultureInfo.InvariantCulture)
            + (Camera.main != null && Camera.main.orthographicSize != Builder.LevelViewSize ? ", camera size " + Camera.main.orthographicSize.ToString("0.##", CultureInfo.InvariantCulture) : "")
            + (Time.timeScale != 1 ? ", timeScale " + Time.timeScale.ToString(CultureInfo.InvariantCulture) : "") + (CustomSceneManager.TransitionFlag ? ", in transition" : ""));
        foreach (var fm in UnityEngine.Object.FindObjectsOfType<FireManager>())
            sb.AppendLine("fires " + fm.groupId + ": " + fm.numberOfFires);
        foreach (var s in UnityEngine.Object.FindObjectsOfType<ShapeBehaviour>())
        {
            var p = s.transform.position;
            float rot = s.transform.eulerAngles.z, scale = s.transform.localScale.x;
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "shape {0} at ({1:0.##}, {2:0.##}){3}{4} {5}{6}{7}{8}: length {9:0.###}", s.name, p.x, p.y,
                rot != 0 ? " rot " + rot.ToString("0.#", CultureInfo.InvariantCulture) : "", scale != 1 ? " scale " + scale.ToString("0.##", CultureInfo.InvariantCulture) : "",
                s.groupId, s.nonFlammable ? " non-flammable" : "", s.generatorFlame ? " generator" : "", s.secondaryLine ? " secondary" : "", s.GetLength()));
        }
        foreach (var h in UnityEngine.Object.FindObjectsOfType<Hint>())
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "hint at ({0:0.##}, {1:0.##}): {2}", h.transform.position.x, h.transform.position.y, h.Active ? "shown" : "hidden"));
        foreach (var c in UnityEngine.Object.FindObjectsOfType<ShapeTransformController>())
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "handle {0} at ({1:0.##}, {2:0.##})", c.type, c.transform.position.x, c.transform.position.y));
        // Newlines are escaped so that each text stays on a single report line.
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled))
            sb.AppendLine("text " + t.name + ": " + t.text.Replace("\n", "\\n"));
        foreach (var t in UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>().Where(t => t.enabled))
            sb.AppendLine("text " + t.name + ": " + t.text.Replace("\n", "\\n"));
        foreach (var r in UnityEngine.Object.FindObjectsOfType<ScrollRect>())
            sb.AppendLine("scroll " + r.name + ": " + r.verticalNormalizedPosition.ToString("0.##", CultureInfo.InvariantCulture));
        // Each level button's state is read from its graphics in order. It is "completed" if
        // completedFilled is enabled, else "current" if currentDashed is, else "locked". The list
        // is sorted by level number.
        var levels = UnityEngine.Object.FindObjectsOfType<LevelButton>().OrderBy(b => b.levelNo)
            .Select(b => b.levelNo + (b.completedFilled.enabled ? " completed" : b.currentDashed.enabled ? " current" : " locked"));
        if (levels.Any())
            sb.AppendLine("level buttons: " + string.Join(", ", levels));
        sb.Append(Buttons());
        return sb.ToString();
    }
}
