/*
 * A hidden in-game developer console. CheckDevMode watches taps and, after a set pattern, opens
 * the DevWindow prefab from Resources; the window then asks for a password before it runs text
 * commands. Typed lines are split on spaces. Before login the first word is hashed and compared;
 * after login the lowercased words go to ExecuteCommand, which looks up the first word in the list
 * LoadCommands builds in Awake. Commands edit player data and save, swap the active theme, or call
 * ad, notification and scene services, writing results to the output text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using System.Text;

using Pelnelin;

public class DevWindow : MonoBehaviour
{
    public Button sendButton;
    public Button clearButton;
    public Button closeButton;
    public InputField commandField;
    public Text outputText;

    /// <summary>
    /// Stays true for the life of this window. Closing destroys the object, so a newly opened
    /// window asks for the password again.
    /// </summary>
    bool login = false;

    /// <summary>
    /// Pairs a command name and a help line with a delegate that receives the whole token array, so
    /// arguments start at index 1.
    /// </summary>
    private class Command
    {
        public readonly string name;
        public Action<string[]> Execute;
        public readonly string usage;

        public Command(string name, string usage, Action<string[]> execution)
        {
            this.name = name;
            Execute = execution;
            this.usage = usage;
        }
    }


    /// <summary>
    /// Compared with CalculatePasswordHash's output, so it has to be a SHA-256 hash written as 64
    /// uppercase hexadecimal digits.
    /// </summary>
    string password = "DEV_PASSWORD_SHA256_HASH_PLACEHOLDER";

    List<Command> commands;

    private void Awake()
    {
        sendButton.onClick.AddListener(OnSendButtonClicked);
        clearButton.onClick.AddListener(OnClearButtonClicked);
        closeButton.onClick.AddListener(() => { Destroy(gameObject); });

        commands = LoadCommands();
    }

    /// <summary>
    /// Runs as a coroutine for the whole session. 0 means a tap in the left half of the viewport
    /// and 1 a tap in the right half, and only taps in the upper half count. A wrong side or a
    /// lower-half tap sets i to the sequence length, which ends the pass, and the last line starts
    /// a fresh pass from step one. Six matching taps in the order left, right, left, left, right,
    /// right instantiate the window.
    /// </summary>
    public static System.Collections.IEnumerator CheckDevMode()
    {
        int[] sequence = new int[] { 0, 1, 0, 0, 1, 1 };

        GameObject devWindow = null;

        int i = 0;
        while (i < sequence.Length)
        {
            if (Input.GetMouseButtonDown(0) && devWindow == null)
            {
                Vector2 pos = Camera.main.ScreenToViewportPoint(Input.mousePosition);

                int side = pos.x < 0.5f ? 0 : 1;

                if (side == sequence[i] && pos.y > 0.5f)
                {
                    i++;

                    if (i == sequence.Length)
                        devWindow = Instantiate(Resources.Load("DevWindow") as GameObject);
                }
                else
                {
                    i = sequence.Length;
                }
            }

            yield return null;
        }

        yield return CheckDevMode();
    }

    void OnSendButtonClicked()
    {
        // Every single space splits, so double spaces give empty tokens. The field is cleared
        // before anything runs.
        string[] tokens = commandField.text.Split(' ');
        commandField.text = string.Empty;

        if (tokens.Length == 0)
            return;

        if (login)
        {
            // Lowercasing matches the lowercase command names and also lowercases arguments such
            // as the language code.
            for (int i = 0; i < tokens.Length; i++)
            {
                tokens[i] = tokens[i].ToLower();
            }

            ExecuteCommand(tokens);
        }
        else
        {
            // Before login only the first word matters, and clearing the output leaves just the
            // result of this attempt.
            login = CalculatePasswordHash(tokens[0]) == password;

            OnClearButtonClicked();

            if (login)
                SendOutput("Welcome");
            else
                SendOutput("Wrong Password");
        }

    }

    void SendOutput(string output)
    {
        outputText.text += output + "\n";
    }

    void OnClearButtonClicked()
    {
        outputText.text = string.Empty;
    }

    void Help()
    {
        SendOutput("--Help--");

        for (int i = 0; i < commands.Count; i++)
        {
            SendOutput(commands[i].usage);
        }
    }

    /// <summary>
    /// Names are matched exactly and in list order. Both "help" and any unknown name print every
    /// usage line.
    /// </summary>
    void ExecuteCommand(string[] tokens)
    {
        string commandName = tokens[0];

        if (commandName == "help")
            Help();
        else
        {
            for(int i = 0; i < commands.Count; i++)
            {
                if(commands[i].name == commandName)
                {
                    commands[i].Execute(tokens);
                    return;
                }
            }

            Help();
        }
    }

    public static string CalculateMD5Hash(string input)
    {
        System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
        byte[] inputBytes = Encoding.ASCII.GetBytes(input);
        byte[] hash = md5.ComputeHash(inputBytes);

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Hashes the UTF-8 bytes with SHA-256 and writes each of the 32 bytes as two uppercase hex
    /// digits using format X2, giving 64 characters.
    /// </summary>
    static string CalculatePasswordHash(string input)
    {
        System.Security.Cryptography.SHA256 sha256 = System.Security.Cryptography.SHA256.Create();
        byte[] hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(input));

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Builds the commands in the order help lists them. Commands that change player data call
    /// DalDataManager.Save themselves. The theme commands edit an Instantiate copy of the current
    /// theme, call Setup on it and assign it back to GameThemeManager.Theme.
    /// </summary>
    List<Command> LoadCommands()
    {
        List<Command> commands = new List<Command>();

        commands.Add(new Command("reset", "reset - resets the user data", delegate (string[] tokens)
        {
            SendOutput("reset data");

            DalDataManager.Reset();
            DalDataManager.Save();
        }));

        commands.Add(new Command("unlock_levels", "unlock_levels - unlocks all levels", delegate (string[] tokens)
        {
            foreach (var id in TornevelData.PackIds)
            {
                TornevelData.UnlockLevel(id, 999);
            }

            SendOutput("levels unlocked");

            DalDataManager.Save();
        }));


        commands.Add(new Command("unlock_hints", "unlock_hints - unlocks all hints for all levels", delegate (string[] tokens)
        {
            string[] packIds = TornevelData.PackIds;

            foreach (var packId in packIds)
            {
                // Level numbers are 1-based here, so index i unlocks the hint for level i + 1.
                for (int i = 0; i < CustomSceneManager.LevelList(packId).NumberOfLevels; i++)
                {
                    TornevelData.UnlockHint(packId, i + 1);
                }
            }

            SendOutput("hints unlocked for all levels");

            DalDataManager.Save();
        }));

        commands.Add(new Command("remove_ads", "remove_ads - toggles remove ads state", delegate (string[] tokens)
        {
            TornevelData.AdsRemoved = !TornevelData.AdsRemoved;

            SendOutput("remove ads set to: " + TornevelData.AdsRemoved);

            DalDataManager.Save();
        }));

        commands.Add(new Command("language", "language <language code> - sets language code to given value", delegate (string[] tokens)
        {
            // Needs exactly one argument; a line with more words after the command is refused as
            // missing.
            if (tokens.Length != 2)
            {
                SendOutput("missing language code");
                return;
            }

            SendOutput("language code set to: " + tokens[1]);

            TornevelData.LanguageCode = tokens[1];

            DalDataManager.Save();
        }));

        commands.Add(new Command("hint", "hint <number of hints> - gives extra hints", delegate (string[] tokens)
        {
            int h = -1;

            // int.TryParse accepts a leading minus, so a negative count lowers NumberOfHints.
            if (tokens.Length != 2 || int.TryParse(tokens[1], out h) == false)
            {
                SendOutput("missing hint Number");
                return;
            }

            SendOutput(h + " hints added");

            TornevelData.NumberOfHints += h;

            DalDataManager.Save();
        }));

        commands.Add(new Command("data", "data - shows player data", delegate (string[] tokens)
        {
            SendOutput(DalDataManager.Dump());
        }));

        commands.Add(new Command("set_line_color", "set_line_color <color_code> - exp: set_line_color #ffffff - normalLineColor", delegate (string[] tokens)
        {
            var theme = Instantiate(GameThemeManager.Theme);

            Color color;

            if (ParseColor(tokens, out color))
            {
                theme.normalLineColor = color;

                theme.Setup();

                GameThemeManager.Theme = theme;

                SendOutput("Normal Line Color set to: " + color);
            }

        }));

        commands.Add(new Command("set_line_color2", "set_line_color2 <color_code> - exp: set_line_color2 #ffffff - secondaryLineColor", delegate (string[] tokens)
        {
            var theme = Instantiate(GameThemeManager.Theme);

            Color color;

            if (ParseColor(tokens, out color))
            {
                theme.secondaryLineColor = color;
                theme.Setup();

                GameThemeManager.Theme = theme;

                SendOutput("secondaryLineColor Line Color set to: " + color);
            }

        }));

        commands.Add(new Command("set_line_color3", "set_line_color3 <color_code> - exp: set_line_color2 #ffffff - nonFlammable", delegate (string[] tokens)
        {
            var theme = Instantiate(GameThemeManager.Theme);

            Color color;

            if (ParseColor(tokens, out color))
            {
                theme.nonFlammableLineColor = color;

                theme.Setup();

                GameThemeManager.Theme = theme;

                SendOutput("nonFlammable Line Color set to: " + color);
            }

        }));

        commands.Add(new Command("set_line_width", "set_line_width <width> - exp: set_line_width 0.05 - default line width is 0.05", delegate (string[] tokens)
        {
            var theme = Instantiate(GameThemeManager.Theme);

            float width = 0;

            // When no argument is given or parsing fails, width is 0, and that is the value the
            // failure message prints.
            if (tokens.Length > 1 && float.TryParse(tokens[1], out width))
            {
                theme.lineWidth = width;
                theme.Setup();

                GameThemeManager.Theme = theme;

                SendOutput("Line width set to " + width);
            }
            else
            {
                SendOutput("invalid argument " + width);
            }
        }));

        commands.Add(new Command("set_bg_color", "set_bg_color <color_cod> - exp: set_bg_color #ffffff", delegate (string[] tokens)
        {
            var theme = Instantiate(GameThemeManager.Theme);

            Color color;

            if (ParseColor(tokens, out color))
            {
                theme.backgroundColor = color;
                theme.Setup();

                GameThemeManager.Theme = theme;

                SendOutput("Background Color set to: " + color);
            }
        }));

        commands.Add(new Command("set_particle_color", "set_particle_color <color_cod> - exp: set_particle_color #ffffff", delegate (string[] tokens)
        {
            var theme = Instantiate(GameThemeManager.Theme);

            Color color;

            if (ParseColor(tokens, out color))
            {
                // Changes the start colour of both particle systems on the ParticleController
                // found on the theme's particleControllerPrefab, before the theme is set up and
                // assigned.
                ParticleController p = theme.particleControllerPrefab.GetComponent<ParticleController>();

                var main = p.burningParticleSystem.main;
                main.startColor = color;

                main = p.explotionParticleSystem.main;
                main.startColor = color;

                theme.Setup();

                GameThemeManager.Theme = theme;

                SendOutput("Particle Color set to: " + color);
            }
        }));

        // Schedules a notification, destroys the NotificationManager component immediately and
        // then quits the application.
        commands.Add(new Command("send_notification", "send_notification", delegate (string[] tokens)
        {
            NotificationManager.ScheduleNotification(1000);
            DestroyImmediate(NotificationManager.Instance);
            SendOutput("Test notifications will be send ");
            Application.Quit();
        }));

        commands.Add(new Command("show_rewarded", "show_rewarded", delegate (string[] tokens)
        {
            // The result arrives later through the callback, while the line below reports
            // readiness right after the show call.
            MaxSDKManager.Instance.ShowRewarded(delegate (bool res)
            {
                SendOutput("Rewarded result" + res);
            });

            SendOutput("Show Rewarded, Ready: " + MaxSDKManager.Instance.IsRewardedReady());
        }));

        commands.Add(new Command("show_inter", "show_inter", delegate (string[] tokens)
        {
            MaxSDKManager.Instance.ShowInter();

            SendOutput("Show Inter, Ready: " + MaxSDKManager.Instance.IsInterReady());
        }));

        commands.Add(new Command("background", "background - opens theme background preview scene", delegate (string[] tokens)
        {
            SceneManager.LoadScene("BackgroundPreview");
        }));

        return commands;
    }

    /// <summary>
    /// Accepts exactly one argument after the command and parses it with
    /// ColorUtility.TryParseHtmlString, for example #ffffff. On a wrong token count it returns
    /// false with magenta, because an out parameter must be assigned before returning.
    /// </summary>
    bool ParseColor(string[] tokens, out Color c)
    {
        if (tokens.Length != 2)
        {
            SendOutput("Missing color code");

            c = Color.magenta;
            return false;
        }

        if (ColorUtility.TryParseHtmlString(tokens[1], out c) == false)
        {
            SendOutput("Invalid color code");
            return false;
        }

        return true;
    }
}
