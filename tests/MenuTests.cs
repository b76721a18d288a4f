/*
 * Checks the menu panels. The play button opens model select and its back button returns. Each
 * sub-panel hides the play panel while it is open. The high-score panel shows records read from a
 * preferences file, and the exit prompt hides the play controls until it is answered.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void PlayOpensModelSelectAndBackReturns()
    {
        GameScene scene = Play.Load(TV_Controller.KEYBOARD);
        PlayerScript player = scene.player;
        Assert.True(player.PlayMenuPanel.activeSelf && player.PlayPanel.activeSelf);
        Assert.False(player.ModelSelectMenuPanel.activeSelf || player.HighScorePanel.activeSelf);

        scene.Do("click ShowPlayMenuPanel");
        Assert.False(player.PlayMenuPanel.activeSelf);
        Assert.True(player.ModelSelectMenuPanel.activeSelf);

        scene.Do("click ModelSelectMenuBack");
        Assert.True(player.PlayMenuPanel.activeSelf && player.PlayPanel.activeSelf);
        Assert.False(player.ModelSelectMenuPanel.activeSelf);
    }

    [Fact]
    public void SubPanelsOpenAndGoBackAndHighScoresShowBothRecords()
    {
        string prefs = Path.GetTempFileName();
        // Records are stored as key=value lines and are read when the scene loads.
        File.WriteAllText(prefs, "mineHigh=12\nsurvivalHigh=7\n");
        GameScene scene = Play.Load(TV_Controller.KEYBOARD, prefs);
        PlayerScript player = scene.player;
        // Each tuple pairs the click that opens a panel, the click that closes it, and the panel
        // itself.
        foreach ((string open, string back, GameObject panel) in new[] { ("HighScorePanelButtonOnClick", "highscorePanelBack", player.HighScorePanel), ("MusicPanelButtonOnClick", "musicPanelBack", player.MusicPanel), ("HelpPanelButtonOnClick", "helpPanelBack", player.HelpPanel) })
        {
            scene.Do("click " + open);
            Assert.True(panel.activeSelf);
            Assert.False(player.PlayPanel.activeSelf);
            scene.Do("click " + back);
            Assert.False(panel.activeSelf);
            Assert.True(player.PlayPanel.activeSelf);
        }
        // The labels still show the loaded records after all three panels have opened and closed.
        Assert.Equal("12", scene.spawnManager.mineHighPanelShow.GetComponent<UILabel>().text);
        Assert.Equal("7", scene.spawnManager.SurvivalHighPanelShow.GetComponent<UILabel>().text);
    }

    [Fact]
    public void ExitPromptHidesThePlayControlsUntilNoAndYesQuits()
    {
        GameScene scene = Play.Load(TV_Controller.KEYBOARD);
        PlayerScript player = scene.player;
        GameObject[] controls = { player.playButton, player.anniuBgButton, player.exitanniu };
        bool quit = false;
        Action onQuit = () => quit = true;
        // A quit is seen only through the Application.quitting event, which the Yes answer raises.
        Application.quitting += onQuit;

        scene.Do("click exitButtonEvent");
        Assert.True(player.exitPanel.activeSelf);
        // While the prompt is up, all three play controls are hidden; No shows them again without
        // quitting.
        Assert.All(controls, c => Assert.False(c.activeSelf));
        scene.Do("click exitNoEvent");
        Assert.False(player.exitPanel.activeSelf);
        Assert.All(controls, c => Assert.True(c.activeSelf));
        Assert.False(quit);
        scene.Do("click exitButtonEvent", "click exitYesEvent");
        // The handler is removed before the assert, so it cannot outlive this test if the check
        // fails, since the tests share statics.
        Application.quitting -= onQuit;
        Assert.True(quit);
    }
}
