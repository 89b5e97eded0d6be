using UnityEngine;

/// <summary>
/// Counts the seconds of a level. The whole seconds gone are kept in "Seconds"; when the duration is
/// used up the level fails.
/// </summary>
public class Timer : MonoBehaviour
{
    float duration;
    float elapsed;
    bool running;

    public void SetTimeDuration(float seconds)
    {
        duration = seconds;
    }

    // Restarts the count from zero; Unity's Start message calls it too.
    public void Start()
    {
        elapsed = 0;
        running = true;
        PlayerPrefs.SetInt("Seconds", 0);
    }

    public void pause()
    {
        running = false;
    }

    public void resume()
    {
        running = true;
    }

    void Update()
    {
        if (running)
        {
            elapsed += Time.deltaTime;
            PlayerPrefs.SetInt("Seconds", (int)elapsed);
            if (elapsed >= duration)
            {
                running = false;
                GameObject.Find("Main Camera").GetComponent<GameController>().GameOverMessage(2);
            }
        }
    }
}
