/*
 * xUnit tests that drive the developer console the way a player would. OpenLoggedIn instantiates
 * the DevWindow prefab from Resources and sets its login field. Send clears the output, types a
 * line into CommandField, presses SendButton and returns the DevOutput text. Each test compares
 * that reply and then checks the state the command reached: save data in TornevelData and its
 * file, the current theme and renderers, the fake ad screens, logged notifications and the loaded
 * scene.
 */
using Pelnelin;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;
using Object = UnityEngine.Object;

/// <summary>
/// The developer console's commands, behind its login (which no key opens: the test sets it).
/// </summary>
public class ConsoleTests
{
    static void OpenLoggedIn()
    {
        var window = Object.Instantiate(Resources.Load("DevWindow") as GameObject).GetComponent<DevWindow>();
        Game.SetField(window, "login", true);
    }

    /// <summary>
    /// Clearing first makes the returned text this command's reply alone; every reply checked below
    /// ends in a newline.
    /// </summary>
    static string Send(string line)
    {
        Game.Click("ClearButton");
        Game.Do("type CommandField " + line);
        Game.Click("SendButton");
        return Game.Text("DevOutput");
    }

    [Fact]
    public void DataCommandsChangeAndShowTheSaveData()
    {
        Isolated.Run(() =>
        {
            Game.Start();
            OpenLoggedIn();
            // A single unlock_levels sets both the journey and the relocate pack to 999.
            Assert.Equal("levels unlocked\n", Send("unlock_levels"));
            Assert.Equal(999, TornevelData.LastUnlockedLevel(TornevelData.PackIdJourney));
            Assert.Equal(999, TornevelData.LastUnlockedLevel(TornevelData.PackIdRelocate));
            Assert.Equal("hints unlocked for all levels\n", Send("unlock_hints"));
            Assert.True(TornevelData.IsHintUnlocked(TornevelData.PackIdJourney, 10));
            // remove_ads toggles: the first call reports True and the second False.
            Assert.Equal("remove ads set to: True\n", Send("remove_ads"));
            Assert.Equal("remove ads set to: False\n", Send("remove_ads"));
            Assert.Equal("missing language code\n", Send("language"));
            // The argument TR is stored, and echoed, in lower case as tr.
            Assert.Equal("language code set to: tr\n", Send("language TR"));
            Assert.Equal("tr", TornevelData.LanguageCode);
            // A hint argument that is not a number gets this reply.
            Assert.Equal("missing hint Number\n", Send("hint many"));
            Assert.Contains("\"journey_pack_last_level\"", Send("data"));

            // Saved as it went; reset clears it all.
            Assert.Contains("journey_pack_last_level", System.IO.File.ReadAllText(DalDataManager.FilePath));
            Assert.Equal("reset data\n", Send("reset"));
            Assert.False(TornevelData.IsHintUnlocked(TornevelData.PackIdJourney, 10));
            Assert.Equal(1, TornevelData.LastUnlockedLevel(TornevelData.PackIdJourney));

            var help = Send("help");
            Assert.StartsWith("--Help--\nreset - resets the user data\n", help);
            // An unknown command must answer with exactly the same text as help.
            Assert.Equal(help, Send("no_such_command"));
        });
    }

    [Fact]
    public void ThemeCommandsChangeACopyOfTheCurrentTheme()
    {
        Isolated.Run(() =>
        {
            Game.Start();
            OpenLoggedIn();
            var asset = GameThemeManager.Theme;
            // With the Color ToString in use here, the expected reply is Normal Line Color set to:
            // RGBA(1.000, 0.000, 0.000, 1.000) followed by a newline.
            Assert.Equal("Normal Line Color set to: " + Color.red + "\n", Send("set_line_color #ff0000"));
            Assert.Equal(Color.red, GameThemeManager.Theme.normalLineColor);
            // The theme asset held from before keeps its old colour, so the command changed a copy
            // that is now GameThemeManager.Theme.
            Assert.NotEqual(Color.red, asset.normalLineColor);
            // The renderer of LineType 0 must show the new colour as well.
            Assert.Equal(Color.red, Game.Find<MeshRenderer>("LineType 0").material.color);

            Send("set_line_color2 #00ff00");
            Assert.Equal(Color.green, GameThemeManager.Theme.secondaryLineColor);
            // A colour name is accepted as well as a hex code.
            Send("set_line_color3 blue");
            Assert.Equal(Color.blue, GameThemeManager.Theme.nonFlammableLineColor);
            Send("set_bg_color #000000");
            Assert.Equal(Color.black, GameThemeManager.Theme.backgroundColor);
            Assert.Equal("Line width set to 0.1\n", Send("set_line_width 0.1"));
            Assert.Equal(0.1f, GameThemeManager.Theme.lineWidth);
            Send("set_particle_color #ffffff");
            Assert.Equal(Color.white, GameThemeManager.Theme.particleControllerPrefab.GetComponent<ParticleController>().burningParticleSystem.main.startColor.color);
            Assert.Contains(GameThemeManager.Theme.themeName, ParticleController.Instance.name);

            // Bad arguments get an error reply, and the values set earlier, width 0.1 and red,
            // must stay unchanged.
            Assert.Equal("invalid argument 0\n", Send("set_line_width wide"));
            Assert.Equal("Missing color code\n", Send("set_line_color"));
            Assert.Equal("Invalid color code\n", Send("set_line_color #zz"));
            Assert.Equal(0.1f, GameThemeManager.Theme.lineWidth);
            Assert.Equal(Color.red, GameThemeManager.Theme.normalLineColor);
        });
    }

    [Fact]
    public void AdNotificationAndSceneCommandsReachTheirManagers()
    {
        Isolated.Run(() =>
        {
            Game.Start();
            OpenLoggedIn();
            // The reply says Ready: False, yet a FakeInter clone must still appear and is closed
            // before the next command.
            Assert.Equal("Show Inter, Ready: False\n", Send("show_inter"));
            Assert.True(Game.Exists("FakeInter(Clone)"));
            Game.Click("CloseInterButton");

            Assert.Equal("Show Rewarded, Ready: False\n", Send("show_rewarded"));
            Game.Click("GiveRewardButton");
            // Read directly rather than through Send, because the reward result is appended to the
            // output after the show_rewarded reply.
            Assert.EndsWith("Rewarded resultTrue\n", Game.Text("DevOutput"));

            Assert.Equal("Test notifications will be send \n", Send("send_notification"));
            Assert.True(Game.Logged("Notification 1 scheduled for"));
            Assert.False(Game.Logged("Notifications cancelled"));
            Assert.True(Application.quitRequested);

            // Sent without the Send helper, so no reply is read; the check is that the current
            // scene becomes BackgroundPreview.
            Game.Do("type CommandField background");
            Game.Click("SendButton");
            Assert.Equal("BackgroundPreview", Game.Scene);
        });
    }
}
