using UnityEngine;

[System.Serializable]
public class CountDown : MonoBehaviour
{
    public bool countDown;
    public AudioSource GameMusic;

    /// <summary>
    /// At a run's start the craft is held for 3 s; then the game music starts where music is on.
    /// </summary>
    public void StartCountDown()
    {
        countDown = true;
        Invoke("EndCountDown", 3);
    }

    public void EndCountDown()
    {
        countDown = false;
        if (SpawnManager.music)
        {
            GameMusic.Play();
        }
    }
}
