/*
 * Runs one driving level. On wake it reads the saved level index, keeps only the car named by the
 * saved "Carname" active, places that car at the level's start and starts a countdown Timer sized
 * from TimerPerlevel. Pause, resume, restart, next-level and game-over handlers switch the same
 * pieces together: GameControls, the car's Rigidbody kinematic flag, the Rotation pause and the
 * Timer. IsGamePaused and IsGameOver are static, and Disappear uses IsGamePaused to tell which
 * dialog to close.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{

    public static bool IsGamePaused = false;
    /// <summary>
    /// Raised on game over. GameManager.Start adds its DisableObjectives handler, and
    /// GameOverMessage invokes the delegate directly, so a handler must be attached by then.
    /// </summary>
    public delegate void DisableGuiEvent();
    public DisableGuiEvent disableguiEvent;

    public GameObject PauseButton;
    public GameObject PauseDialoge;

    public GameObject GameControls;
    public GameObject TimeGameOver;
    public GameObject ScoreGameOver;
    public GameObject GameOverDialoge;
    public GameObject GameOverImage;
    public GameObject Nextbutton;

    public static bool IsGameOver;
    public Sprite GameOver;
    public Sprite GameComplete;

    private Button pausebutton;

    Timer t;
    public static int[] TimerPerlevel;
    public static int[] TotalMilageperlevel;

    private AudioSource audiosource;

    private AudioClip win;
    private AudioClip buttonclick;

    public Text text;
    public Button RaceButton;

    Rotation rotation;

    public GameObject[] Cars;
    Light[] lights;

    bool toggle;
    GameObject environmentlight;
    public Button Lights;
    public Transform[] buspositions;

    public Transform[] levels;
    /// <summary>
    /// Zero-based level index, static so GameManager.Sethelp can read it. It indexes levels,
    /// buspositions and TimerPerlevel, so all three need an entry for each playable level; for
    /// example, levelnumber 2 gives a 100-second timer.
    /// </summary>
    public  static int levelnumber;

    private GameObject selectedcar;

    void Awake()
    {
        levelnumber = PlayerPrefs.GetInt("currentlevel");
        Debug.Log(levelnumber);
        // Order matters here: ActiveSelectedCar sets selectedcar, which ActivateLevel then moves,
        // so swapping the two calls would leave selectedcar null.
        ActiveSelectedCar();
        ActivateLevel();
        transform.GetComponent<SmoothFollow>().SetTarget(GameObject.Find("Pivot").transform);
    }

    /// <summary>
    /// Resets the selected car for the current level. It puts the car on that level's start
    /// transform, gives its parking component the level's objective objects with only the first one
    /// active, re-enables physics and reloads the objective sprites. RestartGame and NextButton
    /// reuse it.
    /// </summary>
    void ActivateLevel()
    {
       levels[levelnumber].gameObject.SetActive(true);
       selectedcar.transform.position = buspositions[levelnumber].transform.position;
       selectedcar.transform.rotation = buspositions[levelnumber].transform.rotation;
       selectedcar.GetComponent<parking>().SetTargets();
       selectedcar.GetComponent<parking>().Targets =  levels[levelnumber].GetComponent<Levels>().GetLevelObjectives();
       selectedcar.GetComponent<Rigidbody>().isKinematic = false;
       transform.GetComponent<GameManager>().Sethelp();
    }

    void Start()
    {
        environmentlight = GameObject.Find("Lights");
        audiosource = gameObject.AddComponent<AudioSource>();
        audiosource.rolloffMode = AudioRolloffMode.Linear;

        win = (AudioClip)Resources.Load("Sounds/win", typeof(AudioClip));

        buttonclick = Resources.Load("Sounds/ButtonClick", typeof(AudioClip)) as AudioClip;

        IsGameOver = false;
        IsGamePaused = false;

        pausebutton = PauseButton.GetComponent<Button>();

        // The Timer lives on its own new GameObject; createTimer only reconfigures and restarts
        // this single instance.
        GameObject g = new GameObject("Timer");
        t = g.AddComponent<Timer>();
        rotation = FindObjectOfType(typeof(Rotation)) as Rotation;

        TimerPerlevel = new int[] { 60, 80, 100, 130, 140,170,160,160,160,160 };
        TotalMilageperlevel = new int[] { 4, 7, 10, 13, 15 };

        Lights.onClick.AddListener(() => { OnandOffLights(); });

        createTimer(TimerPerlevel[levelnumber]);

        if (Application.platform == RuntimePlatform.Android)
        {
            AdsTest.ShowLeadboltAudioAD(); 
        }
    }

    //removes extra car
    void ActiveSelectedCar()
    {
        // Cars are matched by GameObject name against the saved "Carname", and every other entry
        // is deactivated. lights keeps the matched car's child Light components for
        // OnandOffLights.
        foreach (GameObject o in Cars)
        {
            if (o.name == PlayerPrefs.GetString("Carname"))
            {
                selectedcar = o;
                o.SetActive(true);
                lights = o.GetComponentsInChildren<Light>();
            }
            else
            {
                o.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Flips toggle on each call. Turning the car's lights on turns the scene's "Lights" object
    /// off, and the reverse, so only one lighting set is on at a time.
    /// </summary>
    public void OnandOffLights()
    {
        if (toggle == false)
        {

            foreach (Light l in lights)
            {
                l.enabled = true;

            }

            environmentlight.SetActive(false);
            toggle = true;
        }
        else
        {
            foreach (Light l in lights)
            {
                l.enabled = false;

            }
            environmentlight.SetActive(true);
            toggle = false;
        }
    }

    public void PauseGame()
    {
        if (IsGameOver == false)
        {
            audio.PlayOneShot(buttonclick);
            pausebutton.interactable = false;
            PauseDialoge.SetActive(true);
            GameControls.SetActive(false);
            IsGamePaused = true;
            rotation.Pause(true);

            // The car is reset through its CarControllerV2 and made kinematic so it stays still
            // while paused; ResumeGame releases the brake and clears the flag.
            GameObject.Find(PlayerPrefs.GetString("Carname")).GetComponent<CarControllerV2>().Reset();

            selectedcar.GetComponent<Rigidbody>().isKinematic = true;
            t.pause();
        }
    }

    public void ResumeGame()
    {
        audio.PlayOneShot(buttonclick);

        pausebutton.interactable = true;

        GameObject.Find(PlayerPrefs.GetString("Carname")).GetComponent<CarControllerV2>().ReleaseBrake();

        selectedcar.GetComponent<Rigidbody>().isKinematic = false;

        t.resume();

        Disappear();

    }

    /// <summary>
    /// Shared cleanup for resume, restart and next. It restores the controls and Rotation, then
    /// closes the pause dialog if IsGamePaused is set, otherwise the game-over dialog, clearing the
    /// matching flag.
    /// </summary>
    void Disappear()
    {
        GameControls.SetActive(true);
        rotation.Pause(false);

        if (IsGamePaused == true)
        {
            IsGamePaused = false;
            pausebutton.interactable = true;
            PauseDialoge.SetActive(false);
        }
        else
        {
            IsGameOver = false;
            GameOverDialoge.SetActive(false);
        }

    }

    public void RestartGame()
    {
        audio.PlayOneShot(buttonclick);

        AdsTest.ShowLeadboltIntertestial();

        // ActivateLevel puts the car back at the level start before Disappear hides the dialog and
        // the timer restarts at the full level time.
        ActivateLevel();

        Disappear();

        createTimer(TimerPerlevel[levelnumber]);

        Fader.Instance.SetColor(Color.black).FadeIn(0.3f).FadeOut(0.3f);

        GameObject.Find(PlayerPrefs.GetString("Carname")).GetComponent<CarControllerV2>().ReleaseBrake();
    }

    public void NextButton()
    {
        audio.PlayOneShot(buttonclick);

        AdsTest.ShowChatboost();
        // The finished level is hidden before levelnumber advances, so ActivateLevel shows the
        // next one. Createdialoge only shows this button while levelnumber + 1 < 5.
        levels[levelnumber].gameObject.SetActive(false);
        levelnumber = levelnumber + 1;
        ActivateLevel();

        Disappear();

        Debug.Log(levelnumber);

        createTimer(TimerPerlevel[levelnumber]);

        t.Start();

        Fader.Instance.SetColor(Color.black).FadeIn(1f).Pause(1f).FadeOut(1f);

        GameObject.Find(PlayerPrefs.GetString("Carname")).GetComponent<CarControllerV2>().ReleaseBrake();
    }

    public void MainMenuButton()
    {
        audio.PlayOneShot(buttonclick);
        Fader.Instance.FadeIn(1f).Pause(1f).LoadLevel(0).FadeOut(2f);
    }

    Timer createTimer(int time)
    {
        t.SetTimeDuration(time);
        t.Start();

        return t;

    }

    /// <summary>
    /// messageID 1 ends the level as completed, with Createdialoge(null) showing the GameComplete
    /// image. messageID 2 ends it as failed, with the GameOver image. Both freeze the timer, car
    /// and controls the same way, and any other ID only loads an interstitial ad.
    /// </summary>
    public void GameOverMessage(int messageID)
    {
        if (messageID == 1)
        {
            IsGameOver = true;
            t.pause();
            disableguiEvent();
            Createdialoge(null);
            GameControls.SetActive(false);
            GameObject.Find(PlayerPrefs.GetString("Carname")).GetComponent<CarControllerV2>().Reset();
            selectedcar.GetComponent<Rigidbody>().isKinematic = true;
            rotation.Pause(true);
        }

        if (messageID == 2)
        {
            
            IsGameOver = true;
            t.pause();
            disableguiEvent();
            Createdialoge(GameOver);
            GameControls.SetActive(false);
            GameObject.Find(PlayerPrefs.GetString("Carname")).GetComponent<CarControllerV2>().Reset();
            selectedcar.GetComponent<Rigidbody>().isKinematic = true;
            rotation.Pause(true);
        }

        AdmobAd.Instance().LoadInterstitialAd(false);
    }

    /// <summary>
    /// A null sprite means success: the dialog shows the saved seconds and a freshly computed
    /// score, and it may unlock the next level. Any other sprite shows the saved score and hides
    /// Next. The random text ranges from 2 to 29, because the int overload of Random.Range excludes
    /// its upper bound.
    /// </summary>
    void Createdialoge(Sprite obj)
    {
        if (obj == null)
        {
            GameOverDialoge.SetActive(true);
            TimeGameOver.GetComponent<Text>().text = PlayerPrefs.GetInt("Seconds").ToString() + " Sec";
            ScoreGameOver.GetComponent<Text>().text = ScoreCalculator().ToString();
            text.text = Random.Range(2, 30).ToString();
            GameOverImage.GetComponent<Image>().sprite = GameComplete;

            // "levels" counts unlocked levels, defaulting to 1. Completing level index 0 with
            // "levels" at 1 gives 1 <= 1, so it becomes 2; replaying that level later leaves it at
            // 2.
            if (PlayerPrefs.GetInt("levels", 1) <= levelnumber + 1)
            {
                PlayerPrefs.SetInt("levels", PlayerPrefs.GetInt("levels", 1) + 1);
            }

            if (levelnumber + 1 < 5)
            {
                Nextbutton.SetActive(true);
            }
            else
            {
                Nextbutton.SetActive(false);
            }
        }
        else
        {
            GameOverDialoge.SetActive(true);
            TimeGameOver.GetComponent<Text>().text = PlayerPrefs.GetInt("Seconds").ToString() + " Sec";
            ScoreGameOver.GetComponent<Text>().text = PlayerPrefs.GetInt("Score").ToString();
            text.text = Random.Range(2, 30).ToString();
            GameOverImage.GetComponent<Image>().sprite = GameOver;
            Nextbutton.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the new score and saves it. A saved 0 becomes 1000; otherwise C# precedence gives
    /// Score + 1000 * loadedLevel - 1, so 1000 in scene 2 gives 1000 + 2000 - 1 = 2999.
    /// </summary>
    int ScoreCalculator()
    {
        int temp = PlayerPrefs.GetInt("Score") == 0 ? 1000 : (PlayerPrefs.GetInt("Score")) + (1000 * Application.loadedLevel - 1);
        PlayerPrefs.SetInt("Score", temp);
        return temp;
    }
}
