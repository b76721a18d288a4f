/*
 * Drives a game scene through pickups, crashes, the game-over screen, a video revive and the way
 * back to the menu. After set numbers of steps it checks speed, sounds, camera, stored records and
 * panels. Each test builds its scene through Play, sends text commands with Do, and reads the
 * engine's objects and the game's static fields. The record tests give the scene a preferences
 * file of their own, so a saved record can be read back from the file or by loading a new scene on
 * it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CrashTests
{
    [Fact]
    public void PickupHoldsSpeedAt1500ForSixSecondsFromTheLastOneThenRecovers()
    {
        GameScene scene = Play.Flying(TV_Controller.KEYBOARD);
        PlayerScript player = scene.player;
        scene.Do("step 550");
        // The speed saved here is above 1500 after 550 steps, and the pickup must hand it back
        // once its hold ends.
        int before = (int)player.speed;
        Assert.True(before > 1500);
        scene.Do("hit pickup");
        Assert.True(player.PowerUPSFX.isPlaying);
        // The music drops to half volume while the pickup sound plays and is back to full 35 steps
        // later.
        Assert.Equal(0.5f, scene.countDown.GameMusic.volume);
        scene.Do("step 35");
        Assert.Equal(1f, scene.countDown.GameMusic.volume);
        // A second pickup comes 100 steps after the first, while speed is still held at 1500, and
        // must keep the saved speed rather than saving 1500 over it.
        scene.Do("step 65", "hit pickup");
        Assert.Equal(before, player.initialSpeed);
        // 290 steps after the last pickup the hold still pins speed at 1500; 40 more, 330 in all,
        // release it back to at least the saved speed.
        scene.Do("step 290");
        Assert.Equal(1500, player.speed);
        scene.Do("step 40");
        Assert.True(player.speed >= before);
    }

    [Fact]
    public void CrashEndsTheRunAndSavesTheBeatenRecordForTheNextStart()
    {
        // The temporary file starts empty, so the mine record starts at zero, as the label read
        // right after the crash confirms.
        string prefs = Path.GetTempFileName();
        GameScene scene = Play.Load(TV_Controller.KEYBOARD, prefs);
        PlayerScript player = scene.player;
        scene.Do("click ShowPlayMenuPanel", "click MineModeButtonOnClick", "step 400");
        Vector3 at = player.transform.position;
        float cameraZ = scene.myCamera.transform.position.z;
        scene.Do("hit obstacle");
        Assert.True(scene.spawnManager.gameOver);
        Assert.True(player.CrashSFX.isPlaying);
        Assert.False(scene.countDown.GameMusic.isPlaying);
        Assert.Equal("0", scene.spawnManager.mineHighPanelShow.GetComponent<UILabel>().text);
        // Single fails unless exactly one crash particle was spawned, and its z must match the
        // craft's z at the crash to three decimals.
        Vector3 effect = EngineLoop.objects.Single(o => o.name == "CrashParticle(Clone)").transform.position;
        Assert.Equal(at.z, effect.z, 3);
        // The camera backs away at the crash speed divided by 150.
        Assert.Equal(player.speed / 150, scene.myCamera.goBackSpeed);

        // 34 steps after the crash the craft is below -99 and the panel is still hidden; the next
        // step opens it and shows one interstitial.
        scene.Do("step 34");
        Assert.True(player.transform.position.y < -99);
        Assert.True(scene.myCamera.transform.position.z < cameraZ);
        Assert.False(player.GameOverMenuPanel.activeSelf);
        scene.Do("step 1");
        Assert.True(player.GameOverMenuPanel.activeSelf);
        Assert.Equal(1, CytarenSdk.Instance.interstitialsShown);
        Assert.Equal(scene.spawnManager.currentScoreShow.GetComponent<UILabel>().text, player.DistanceScore.GetComponent<UILabel>().text);
        int record = SpawnManager.currScoreInt;
        Assert.True(record > 0);
        Assert.Equal(record.ToString(), player.GameOverHighScore.GetComponent<UILabel>().text);
        // The menu music waits until 100 steps after the crash.
        Assert.False(scene.spawnManager.MenuMusic.isPlaying);
        scene.Do("step 65");
        Assert.True(scene.spawnManager.MenuMusic.isPlaying);

        // Loading a new scene on the same file shows that the beaten record was written to it.
        Play.Load(TV_Controller.KEYBOARD, prefs);
        Assert.Equal(record, SpawnManager.mineHigh);
    }

    [Fact]
    public void RecordIsSavedOnlyWhenBeatenAndMineModeComesFirst()
    {
        string prefs = Path.GetTempFileName();
        GameScene scene = Play.Load(TV_Controller.KEYBOARD, prefs);
        // Both mode flags are set, so the key that gets written shows which mode is checked first.
        SpawnManager.mineMode = true;
        SpawnManager.survivalMode = true;
        SpawnManager.mineHigh = 50;
        SpawnManager.survivalHigh = 10;
        SpawnManager.currScoreInt = 50;
        // A score equal to the record does not beat it, so nothing is written and the label keeps
        // showing 50.
        scene.player.ShowGameOverMenuPanel();
        Assert.Equal("", File.ReadAllText(prefs));
        Assert.Equal("50", scene.player.GameOverHighScore.GetComponent<UILabel>().text);

        SpawnManager.currScoreInt = 60;
        scene.player.ShowGameOverMenuPanel();
        // Only the mine record is written, even though 60 also beats the survival record of 10.
        Assert.Equal("mineHigh=60", File.ReadAllText(prefs).Trim());
        Assert.Equal(10, SpawnManager.survivalHigh);
    }

    [Fact]
    public void ReviveByVideoGoesOnWithThreeSecondsWithoutContacts()
    {
        GameScene scene = Play.Flying(TV_Controller.KEYBOARD);
        PlayerScript player = scene.player;
        // 40 steps after the crash the game-over panel is up, so the revive button can be clicked.
        scene.Do("step 100", "hit obstacle", "step 40");
        float z = player.transform.position.z;
        scene.Do("click ReviveButtonOnClick");
        Assert.False(player.GameOverMenuPanel.activeSelf);
        Assert.False(scene.spawnManager.gameOver);
        Assert.True(scene.countDown.GameMusic.isPlaying);

        // 100 steps after the revive a hit is ignored, and the menu music, due 100 steps after the
        // crash, has not started; the camera again follows at its usual offset.
        scene.Do("step 100", "hit obstacle");
        Assert.False(scene.spawnManager.gameOver);
        Assert.False(scene.spawnManager.MenuMusic.isPlaying);
        Assert.True(player.transform.position.z > z);
        Assert.Equal(player.transform.position + new Vector3(0, 3, -10), scene.myCamera.transform.position);
        // At 155 steps after the revive the protection is over, and a hit ends the run.
        scene.Do("step 55", "hit obstacle");
        Assert.True(scene.spawnManager.gameOver);
    }

    [Fact]
    public void GameOverBackReturnsToTheMenuFromWhichANewRunStarts()
    {
        GameScene scene = Play.Flying(TV_Controller.KEYBOARD);
        PlayerScript player = scene.player;
        scene.Do("hit obstacle", "step 40", "click GameOverMenuBack");
        Assert.True(player.PlayMenuPanel.activeSelf && player.PlayPanel.activeSelf);
        Assert.False(player.GameOverMenuPanel.activeSelf || player.ModelSelectMenuPanel.activeSelf);
        Assert.False(scene.spawnManager.currentScoreShow.activeSelf);

        // 160 steps clear the 150-step countdown before the checks run.
        scene.Do("click ShowPlayMenuPanel", "click SurvivalModeButtonOnClick", "step 160");
        Assert.False(scene.spawnManager.gameOver);
        Assert.True(scene.spawnManager.currentScoreShow.activeSelf);
        Assert.True(player.transform.position.z > 0);
    }
}
