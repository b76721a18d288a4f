using UnityEngine;

[System.Serializable]
public class SpawnManager : MonoBehaviour
{
    public static SpawnManager _instance;
    public static int currScoreInt;
    public static bool sfx = true;
    public static bool music = true;
    public static bool mineMode;
    public static bool survivalMode;
    public static bool controllerLeft;
    public static int mineHigh;
    public static int survivalHigh;
    public static int currMenuMode;

    // No run is on until one is started from the model-select panel.
    public bool gameOver = true;
    public GameObject currentScoreShow;
    public GameObject mineHighPanelShow;
    public GameObject SurvivalHighPanelShow;
    public AudioSource MenuMusic;
    public GameObject player;

    void Awake()
    {
        _instance = this;
        mineHigh = GamePrefs.getInt("mineHigh");
        survivalHigh = GamePrefs.getInt("survivalHigh");
    }

    void Start()
    {
        if (music)
        {
            MenuMusic.Play();
        }
    }

    public void Update()
    {
        if (!gameOver)
        {
            currentScoreShow.GetComponent<UILabel>().text = currScoreInt.ToString();
        }
    }

    public void SetHighScores()
    {
        mineHighPanelShow.GetComponentInChildren<UILabel>().text = mineHigh.ToString();
        SurvivalHighPanelShow.GetComponentInChildren<UILabel>().text = survivalHigh.ToString();
    }

    /// <summary>
    /// Revives the crashed run where it stopped: the camera follows again, the game music comes
    /// back, and the menu music, also the one still pending from the crash, does not play.
    /// </summary>
    public void Reive()
    {
        PlayerScript playerScript = player.GetComponent<PlayerScript>();
        gameOver = false;
        (playerScript.cam.GetComponent("MyCamera") as MyCamera).goBackBit = false;
        playerScript.CancelInvoke("PlayMenuMusic");
        MenuMusic.Stop();
        if (music)
        {
            (player.GetComponent("CountDown") as CountDown).GameMusic.Play();
        }
    }
}
