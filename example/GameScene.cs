/*
 * Builds the game's objects on the stub engine and drives them from text. The constructor clears
 * the shared engine state, fixes a 480x320 landscape screen, and wires the craft, spawn manager,
 * cameras, joystick, contact targets and menu tree. It then steps the loop so every Awake and
 * Start has run before the first command. Panel, Button, Label and Sound record what they create,
 * and Show reports from those records. Command parses a line, then sets the static Input or Screen
 * state, advances the loop, or fires a handler. Input it sets stays in force over later steps
 * until another command replaces it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's scene as the engine would load it: its objects, their components and the
/// inspector's wiring. Command turns one line of input into the player's input, a button press,
/// a contact, steps of the loop or a look at the screen.
/// </summary>
public class GameScene
{
    public readonly PlayerScript player;
    public readonly SpawnManager spawnManager;
    public readonly CountDown countDown;
    public readonly MyCamera myCamera;
    public readonly TutorialAnm hint;
    private readonly GameObject obstacle;
    private readonly GameObject pickup;
    /// <summary>
    /// Keyed by the PlayerScript method each button calls; Click accepts only these keys, and Show
    /// lists the active ones.
    /// </summary>
    private readonly Dictionary<string, GameObject> buttons = new Dictionary<string, GameObject>();
    /// <summary>
    /// Show prints only those active in the hierarchy, so a panel hidden through its parent is left
    /// out as well.
    /// </summary>
    private readonly List<GameObject> panels = new List<GameObject>();
    private readonly List<UILabel> labels = new List<UILabel>();
    private readonly List<AudioSource> sounds = new List<AudioSource>();

    public GameScene(TV_Controller controller)
    {
        // Every GameObject adds itself to the static object list, so without this reset a second
        // scene would also step the first one's objects, pending Invokes and held input.
        EngineLoop.Reset();
        // A fresh instance, so Show's ad counts start at 0 for this scene.
        CytarenSdk.Instance = new CytarenSdk();
        // The controller plane's mapping assumes this size; it also gives
        // MultiPlatForm.DeviceOffset (480 - 320 * 3 / 2) / 2 = 0 and
        // ScreenHeightAdjustment.deviceSize 1, since 320 < 640.
        Screen.width = 480;
        Screen.height = 320;
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        GameObject craft = new GameObject("Player");
        craft.AddComponent<Rigidbody>();
        craft.AddComponent<Collider>();
        // CountDown and PlayerScript sit on the craft object itself, which is where
        // SpawnManager.Reive looks for them through spawnManager.player.
        countDown = craft.AddComponent<CountDown>();
        countDown.GameMusic = Sound("GameMusic");
        player = craft.AddComponent<PlayerScript>();
        player.currentController = controller;
        player.verticalSpeed = 50;
        player.horizontalSpeed = 50;
        player.CrashSFX = Sound("CrashSFX");
        player.PowerUPSFX = Sound("PowerUPSFX");
        // A plain object; Instantiate names its copies CrashParticle(Clone), which is the name
        // Show searches for.
        player.crashParticle = new GameObject("CrashParticle");

        player.spawnManager = new GameObject("SpawnManager");
        spawnManager = player.spawnManager.AddComponent<SpawnManager>();
        spawnManager.MenuMusic = Sound("MenuMusic");
        spawnManager.player = craft;

        player.cam = new GameObject("Main Camera");
        // MyCamera.Start runs in the first step and keeps camera minus craft as its offset; with
        // the craft at the origin, that offset is (0, 3, -10).
        player.cam.transform.position = new Vector3(0, 3, -10);
        myCamera = player.cam.AddComponent<MyCamera>();
        myCamera.player = craft;

        // The controller camera and the plane its rays land on sit behind the course, so that a
        // screen point lands in the joystick's units: (x - 240, y - 160) on a 480x320 screen.
        GameObject controllerCamera = new GameObject("ControllerCamera");
        controllerCamera.tag = "ControllerCamera";
        controllerCamera.transform.position = new Vector3(0, 0, -1000);
        controllerCamera.AddComponent<Camera>();
        // The plane lies 1 unit ahead of the controller camera, so a ray hits it at distance 1.
        // Raycast keeps the nearest hit, so objects near z 0, about 1000 units on, never win. For
        // example, a touch at (300, 200) lands at (60, 40, -999).
        new GameObject("ControllerPlane").AddComponent<Collider>().transform.position = new Vector3(0, 0, -999);
        player.joyStickTransform = new GameObject("JoyStick").transform;
        player.joyStickTop = new GameObject("JoyStickTop").transform;
        hint = new GameObject("TutorialHint").AddComponent<TutorialAnm>();
        player.tutorialAnm = hint;

        obstacle = new GameObject("Obstacle");
        obstacle.layer = 8;
        obstacle.AddComponent<Collider>();
        pickup = new GameObject("SlowDownPickup");
        pickup.layer = 14;
        // The trigger flag decides the message: the obstacle's solid collider gets
        // OnCollisionEnter and the pickup's trigger gets OnTriggerEnter.
        pickup.AddComponent<Collider>().isTrigger = true;

        // PlayMenuPanel, ModelSelectMenuPanel and GameOverMenuPanel are roots; hiding a parent
        // hides its subtree, because activeInHierarchy follows the parent chain. Each button's
        // name must be a public PlayerScript method, since Click invokes it by that name.
        player.PlayMenuPanel = Panel("PlayMenuPanel", null);
        player.PlayPanel = Panel("PlayPanel", player.PlayMenuPanel);
        player.playButton = Button("ShowPlayMenuPanel", player.PlayPanel);
        player.anniuBgButton = Panel("anniuBgButton", player.PlayPanel);
        Button("HighScorePanelButtonOnClick", player.anniuBgButton);
        Button("MusicPanelButtonOnClick", player.anniuBgButton);
        Button("HelpPanelButtonOnClick", player.anniuBgButton);
        player.exitanniu = Button("exitButtonEvent", player.PlayPanel);
        player.exitPanel = Panel("exitPanel", player.PlayPanel);
        Button("exitYesEvent", player.exitPanel);
        Button("exitNoEvent", player.exitPanel);
        // Hidden from the start, so Show leaves out its two buttons as well.
        player.exitPanel.SetActive(false);
        player.HighScorePanel = Panel("HighScorePanel", player.PlayMenuPanel);
        // SetHighScores finds the UILabel on this object itself, because GetComponentInChildren
        // checks the object before its children.
        spawnManager.mineHighPanelShow = Label("mineHigh", player.HighScorePanel);
        spawnManager.SurvivalHighPanelShow = Label("survivalHigh", player.HighScorePanel);
        Button("highscorePanelBack", player.HighScorePanel);
        player.MusicPanel = Panel("MusicPanel", player.PlayMenuPanel);
        Button("musicPanelBack", player.MusicPanel);
        player.HelpPanel = Panel("HelpPanel", player.PlayMenuPanel);
        Button("helpPanelBack", player.HelpPanel);
        player.ModelSelectMenuPanel = Panel("ModelSelectMenuPanel", null);
        Button("MineModeButtonOnClick", player.ModelSelectMenuPanel);
        Button("SurvivalModeButtonOnClick", player.ModelSelectMenuPanel);
        Button("ModelSelectMenuBack", player.ModelSelectMenuPanel);
        player.GameOverMenuPanel = Panel("GameOverMenuPanel", null);
        player.DistanceScore = Label("distance", player.GameOverMenuPanel);
        player.GameOverHighScore = Label("record", player.GameOverMenuPanel);
        Button("ReviveButtonOnClick", player.GameOverMenuPanel);
        Button("GameOverMenuBack", player.GameOverMenuPanel);
        player.GameOverMenuPanel.SetActive(false);
        // A root label outside every panel; SpawnManager.Update writes the score into it only
        // while gameOver is false.
        spawnManager.currentScoreShow = Label("score", null);
        spawnManager.currentScoreShow.SetActive(false);

        // The scene's first 0.2 s, in which TutorialAnm.Init places the hint, pass before the
        // player can press anything.
        for (int i = 0; i < 10; i++)
        {
            // Ten steps of 0.02 s each; all Awake and Start calls run in the first step, so the
            // saved records are read and the menu music starts here.
            EngineLoop.Step();
        }
    }

    private GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        // Only the parent link is set; a child's position does not follow its parent's.
        child.transform.parent = parent == null ? null : parent.transform;
        return child;
    }

    private GameObject Panel(string name, GameObject parent)
    {
        GameObject panel = Child(name, parent);
        panels.Add(panel);
        return panel;
    }

    private GameObject Button(string handler, GameObject parent)
    {
        // A repeated name would replace the earlier entry; all 15 names used here are distinct.
        buttons[handler] = Child(handler, parent);
        return buttons[handler];
    }

    private GameObject Label(string name, GameObject parent)
    {
        GameObject label = Child(name, parent);
        labels.Add(label.AddComponent<UILabel>());
        return label;
    }

    private AudioSource Sound(string name)
    {
        // Sounds are root objects, so they stay active; Show lists those whose isPlaying is set.
        AudioSource sound = new GameObject(name).AddComponent<AudioSource>();
        sounds.Add(sound);
        return sound;
    }

    public string Command(string line)
    {
        // A blank or all-space line gives no words and returns "" without touching any state.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        // The words after the command, read with the invariant culture so "0.5" parses in any
        // locale; a word that is not a number becomes 0. For example, "tilt 0.5 x 1" gives [0.5,
        // 0, 1]. step, tilt, click, hit and orient read fixed positions, so they need that many
        // words.
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : 0).ToArray();
        switch (words[0])
        {
            case "click":
                return Click(words[1]);
            case "step":
                // The cast truncates: "step 2.9" runs 2 steps and a negative count runs none. At
                // 0.02 s per step, "step 50" is one second of game time.
                for (int i = 0; i < (int)numbers[0]; i++)
                {
                    EngineLoop.Step();
                }
                return "";
            case "key":
                // Replaces the whole held set: "key A" releases every other key, and "key" alone
                // releases all. Names are case-sensitive and limited to A, D, S and W.
                Input.keys.Clear();
                Input.keys.UnionWith(words.Skip(1).Select(Enum.Parse<KeyCode>));
                return "";
            case "mouse":
                // Exactly two numbers hold the button at that point; any other count releases it
                // and leaves mousePosition unchanged.
                Input.mouseButton = numbers.Length == 2;
                if (Input.mouseButton)
                {
                    Input.mousePosition = new Vector3(numbers[0], numbers[1], 0);
                }
                return "";
            case "touch":
                // Began if no finger was down, else Moved: "touch 100 100" then "touch 120 100"
                // gives Began, then Moved. A touch with no numbers lifts the finger. The point
                // goes to mousePosition, because Touch here carries only a phase.
                TouchPhase phase = Input.touchCount > 0 ? TouchPhase.Moved : TouchPhase.Began;
                Input.touches.Clear();
                if (numbers.Length == 2)
                {
                    Input.touches.Add(new Touch { phase = phase });
                    Input.mousePosition = new Vector3(numbers[0], numbers[1], 0);
                }
                return "";
            case "tilt":
                Input.acceleration = new Vector3(numbers[0], numbers[1], numbers[2]);
                return "";
            case "orient":
                Screen.orientation = Enum.Parse<ScreenOrientation>(words[1]);
                return "";
            case "hit":
                // Any word other than "obstacle" picks the pickup; the target is put one unit
                // ahead of the craft along +z before the contact.
                GameObject other = words[1] == "obstacle" ? obstacle : pickup;
                other.transform.position = player.transform.position + Vector3.forward;
                Physics.Contact(player.collider, other.GetComponent<Collider>());
                return "";
            case "show":
                return Show();
        }
        return "unknown command: " + line + "\n";
    }

    // Presses the button wired to the handler.
    private string Click(string handler)
    {
        if (!buttons.ContainsKey(handler))
        {
            return "no button for " + handler + "\n";
        }
        // Only the key is checked, not activeInHierarchy, so a button on a hidden panel can still
        // be clicked. DoNotWrapExceptions lets a handler's exception reach the caller as itself
        // rather than wrapped.
        typeof(PlayerScript).GetMethod(handler).Invoke(player, BindingFlags.DoNotWrapExceptions, null, null, null);
        return "";
    }

    public string Show()
    {
        Transform craft = player.transform;
        StringBuilder text = new StringBuilder();
        text.AppendLine("panels: " + string.Join(" ", panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
        text.AppendLine("buttons: " + string.Join(" ", buttons.Where(b => b.Value.activeInHierarchy).Select(b => b.Key)));
        text.AppendLine("labels: " + string.Join(" ", labels.Where(l => l.gameObject.activeInHierarchy).Select(l => l.gameObject.name + "=" + l.text)));
        // Invariant formatting keeps the decimal point fixed; Vector3.ToString already formats
        // invariantly.
        text.AppendLine(FormattableString.Invariant($"craft: position {craft.position} rotation {craft.rotation.eulerAngles} velocity {player.rigidbody.velocity}"));
        text.AppendLine(FormattableString.Invariant($"speed {player.speed:0.##} score {SpawnManager.currScoreInt} gameOver {spawnManager.gameOver} countDown {countDown.countDown}"));
        text.AppendLine($"records: mine {SpawnManager.mineHigh} survival {SpawnManager.survivalHigh}");
        text.AppendLine(FormattableString.Invariant($"playing: {string.Join(" ", sounds.Where(s => s.isPlaying).Select(s => s.gameObject.name))}; music volume {countDown.GameMusic.volume}"));
        text.AppendLine($"camera {player.cam.transform.position}");
        text.AppendLine($"joystick {player.joyStickTransform.position} knob {player.joyStickTop.position} hint {hint.transform.position}");
        text.AppendLine($"ads: {CytarenSdk.Instance.interstitialsShown} interstitial, {CytarenSdk.Instance.videoAdsShown} video");
        // Crash effects are found by the clone name among all objects, active or not.
        text.AppendLine("crash effects: " + string.Join(" ", EngineLoop.objects.Where(o => o.name == "CrashParticle(Clone)").Select(o => o.transform.position)));
        return text.ToString();
    }
}
