using System.IO;
using Xunit;

// The tests share the engine's and the game's statics, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    // Loads the example's scene on a preferences file of the test's own (a new, empty one if none).
    public static GameScene Load(TV_Controller controller, string prefs = null)
    {
        System.Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs ?? Path.GetTempFileName());
        return new GameScene(controller);
    }

    // Starts a run in mine mode from the menu and waits out the countdown.
    public static GameScene Flying(TV_Controller controller)
    {
        GameScene scene = Load(controller);
        Do(scene, "click ShowPlayMenuPanel", "click MineModeButtonOnClick", "step 150");
        return scene;
    }

    public static void Do(this GameScene scene, params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.Equal("", scene.Command(line));
        }
    }
}
