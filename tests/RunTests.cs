/*
 * Checks a run from its start. Each mode button sets its own mode flag and holds the craft at the
 * origin through the countdown. In flight the speed rises by a step that depends on how far the
 * craft has flown, and it stops at 6000. The keyboard steers the craft, and the tutorial hint
 * animates once per run. Most tests start from Play.Flying, which has already waited out the
 * countdown.
 */
using UnityEngine;
using Xunit;

public class RunTests
{
    [Theory]
    [InlineData("MineModeButtonOnClick", true)]
    [InlineData("SurvivalModeButtonOnClick", false)]
    public void ModeButtonStartsARunThatTheCountdownHoldsForThreeSeconds(string button, bool mine)
    {
        GameScene scene = Play.Load(TV_Controller.KEYBOARD);
        scene.Do("click ShowPlayMenuPanel", "click " + button);
        // Each button sets exactly one of the two mode flags.
        Assert.Equal(mine, SpawnManager.mineMode);
        Assert.Equal(!mine, SpawnManager.survivalMode);
        Assert.False(scene.player.ModelSelectMenuPanel.activeSelf || scene.player.PlayMenuPanel.activeSelf);
        Assert.False(scene.spawnManager.gameOver);
        Assert.True(scene.spawnManager.currentScoreShow.activeSelf);
        Assert.False(scene.spawnManager.MenuMusic.isPlaying);
        Assert.Equal(Vector3.zero, scene.player.transform.position);

        // 149 steps leave the countdown running with the craft at the origin; two more end it,
        // start the game music and move the craft forward, so the boundary falls at 150.
        scene.Do("step 149");
        Assert.True(scene.countDown.countDown);
        Assert.Equal(Vector3.zero, scene.player.transform.position);
        Assert.False(scene.countDown.GameMusic.isPlaying);
        scene.Do("step 2");
        Assert.False(scene.countDown.countDown);
        Assert.True(scene.countDown.GameMusic.isPlaying);
        Assert.True(scene.player.transform.position.z > 0);
    }

    [Fact]
    public void FlightRampsTheSpeedCountsTheScoreAndTheCameraFollows()
    {
        GameScene scene = Play.Flying(TV_Controller.KEYBOARD);
        float speed = scene.player.speed;
        scene.Do("step 200");
        Assert.True(scene.player.speed > speed);
        Assert.True(SpawnManager.currScoreInt > 0);
        Assert.Equal(SpawnManager.currScoreInt.ToString(), scene.spawnManager.currentScoreShow.GetComponent<UILabel>().text);
        // The camera stays 3 above and 10 behind the craft.
        Assert.Equal(scene.player.transform.position + new Vector3(0, 3, -10), scene.myCamera.transform.position);
    }

    [Theory]
    [InlineData(399, 120)]
    [InlineData(400, 70)]
    [InlineData(1000, 30)]
    [InlineData(9000, 10)]
    [InlineData(13000, 1)]
    public void SpeedIncrementFollowsTheScoresTier(float z, float increment)
    {
        GameScene scene = Play.Flying(TV_Controller.KEYBOARD);
        // Placing the craft at z before one step picks the tier: 399 and 400 sit on either side of
        // the first boundary, giving 120 and 70.
        scene.player.transform.position = new Vector3(0, 0, z);
        scene.Do("step 1");
        Assert.Equal(increment, scene.player.speedIncrement);
    }

    [Fact]
    public void SpeedIsCappedAt6000()
    {
        GameScene scene = Play.Flying(TV_Controller.KEYBOARD);
        // Any tier's increment added to 5999 would pass 6000, yet speed lands on 6000 exactly.
        scene.player.speed = 5999;
        scene.Do("step 1");
        Assert.Equal(6000, scene.player.speed);
    }

    [Fact]
    public void KeyboardSteersUpRightThenDownLeft()
    {
        GameScene scene = Play.Flying(TV_Controller.KEYBOARD);
        scene.Do("key W D", "step 20");
        Assert.True(scene.player.transform.position.x > 0 && scene.player.transform.position.y > 0);
        // 60 steps of S and A carry the craft back past the origin, ending below it and to its
        // left.
        scene.Do("key S A", "step 60");
        Assert.True(scene.player.transform.position.x < 0 && scene.player.transform.position.y < 0);
    }

    [Fact]
    public void TutorialHintAnimatesFromItsPlaceAtEachRunsStartAndParks()
    {
        GameScene scene = Play.Load(TV_Controller.KEYBOARD);
        Vector3 place = scene.hint.transform.position;
        Assert.Equal(new Vector3(85, -50, 0), place);
        // The mode button is clicked without opening model select first, and within 30 steps the
        // hint moves left of its place.
        scene.Do("click MineModeButtonOnClick", "step 30");
        Assert.True(scene.hint.transform.position.x < place.x);
        scene.Do("step 160");
        Assert.False(scene.hint.startAnimating);
        // After 190 steps the hint has stopped at y -5000; a new run puts it back in its place and
        // restarts it.
        Assert.Equal(-5000, scene.hint.transform.position.y);
        scene.Do("click MineModeButtonOnClick");
        Assert.Equal(place, scene.hint.transform.position);
        Assert.True(scene.hint.startAnimating);
    }
}
