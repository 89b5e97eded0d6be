/*
 * Drives the game's scenes frame by frame through the engine and checks the results by object
 * names, PlayerPrefs values, sprite names and transform positions. Every test begins with Start,
 * which clears PlayerPrefs, seeds the given keys, loads a scene by index and lets it run briefly.
 * Play is Start on scene 2 with Bus1, a current level and an unlocked-level count. Wait turns
 * seconds into a whole number of Engine.Frame calls, so every timing assertion rests on
 * Engine.FrameTime. A null from Find is how the tests check that an object is hidden or gone.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, then the rules they rest on. The engine's world is static, so the
/// tests of this one class run one at a time, each from a fresh start and cleared PlayerPrefs.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Runs Scenes.Register once, before any static member of the class is first used, so it
    /// precedes every Start below.
    /// </summary>
    static GameTests() => Scenes.Register();

    static void Start(int scene, params (string key, object value)[] prefs)
    {
        // Clearing comes before seeding, or the seeded keys would be wiped as well.
        PlayerPrefs.DeleteAll();
        // Values go straight into PlayerPrefs.All, so an int stays an int for GetInt and a string
        // stays a string for GetString.
        foreach (var (key, value) in prefs) PlayerPrefs.All[key] = value;
        Engine.Start(scene);
        // Lets the freshly started scene run its first frames before a test sends any message.
        Wait(0.1f);
    }

    /// <summary>
    /// For example, Play(2, 3) seeds currentlevel 2 and levels 3, always with Bus1 as the saved
    /// car.
    /// </summary>
    static void Play(int level, int levels = 1) => Start(2, ("Carname", "Bus1"), ("currentlevel", level), ("levels", levels));

    static void Wait(float seconds)
    {
        // The frame count is rounded, not truncated: at a frame time of 0.02 s, Wait(1.1f) gives
        // 55 frames, and a wait shorter than half a frame runs none.
        for (int i = (int)Math.Round(seconds / Engine.FrameTime); i > 0; i--) Engine.Frame();
    }

    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// The value defaults to null when none is given; sending to a missing object throws here and
    /// fails the test.
    /// </summary>
    static void Send(string name, string method, object value = null) => Find(name).SendMessage(method, value);
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    static string Sprite(string name) => Get<Image>(name).sprite.name;
    static int Seconds => PlayerPrefs.GetInt("Seconds");
    /// <summary>
    /// Always looks up Bus1, which is the car that Play seeds.
    /// </summary>
    static Transform Bus => Find("Bus1").transform;

    [Fact]
    public void ShopBrowsesBusesWithPriceAndCamera()
    {
        Start(3);
        Send("Shop", "RightButtonClicked");
        // The three seconds give the camera time to travel to the second bus at x 20, checked to
        // one decimal place.
        Wait(3);
        Assert.Equal(": 20000", Get<Text>("CarPrice").text);
        Assert.Equal("Bus2", PlayerPrefs.GetString("Carname"));
        Assert.Equal(20, Camera.main.transform.position.x, 1);
        // Only the shown bus has its specs object active, and the Locked marker appears for the
        // unbought second bus.
        Assert.Null(Find("Specs1"));
        Assert.NotNull(Find("Specs2"));
        Assert.NotNull(Find("Locked"));
        // Going back needs no wait for the price, specs and saved car to return to the first bus.
        Send("Shop", "LeftButtonClick");
        Assert.Equal(": 0", Get<Text>("CarPrice").text);
        Assert.NotNull(Find("Specs1"));
        Assert.Equal("Bus1", PlayerPrefs.GetString("Carname"));
    }

    [Fact]
    public void ShopBuysALockedBusButNotTheFreeOne()
    {
        Start(3, ("Score", 30000));
        Send("Shop", "RightButtonClicked");
        Send("Shop", "BuyButton");
        // After the second bus is bought with 30000, Car1 reads 1 and 20000 has been taken off the
        // score.
        Assert.Equal(1, PlayerPrefs.GetInt("Car1"));
        Assert.Equal(10000, PlayerPrefs.GetInt("Score"));
        Send("Shop", "LeftButtonClick");
        // The free first bus costs nothing to "buy", so the score stays at 10000.
        Send("Shop", "BuyButton");
        Assert.Equal(10000, PlayerPrefs.GetInt("Score"));
    }

    [Fact]
    public void ShopUpgradePanelMovesAndUpgradeCosts()
    {
        Start(3, ("Score", 5000));
        Send("Shop", "UpgradepanalShow");
        // Waits just past one second because MoveTo runs its tween over one second; the panel
        // rests at y 10 when shown and y 474 when hidden.
        Wait(1.1f);
        Assert.Equal(10, Find("UpgradePanal").transform.localPosition.y, 2);
        Send("Shop", "HidePanal");
        Wait(1.1f);
        Assert.Equal(474, Find("UpgradePanal").transform.localPosition.y, 2);
        Send("Shop", "UpgradeCar");
        // From a score of 5000, one upgrade leaves 4000 shown as cash.
        Assert.Equal("4000", Get<Text>("CashyouHave").text);
    }

    [Fact]
    public void ShopLeavesForTheMainMenu()
    {
        Start(3);
        Send("Shop", "SelectButton");
        Wait(0.1f);
        // Select reaches the menu at once, while Back still shows scene 3 after 0.3 s and reaches
        // scene 0 by 0.6 s.
        Assert.Equal(0, Application.loadedLevel);
        Start(3);
        Send("Shop", "BackButton");
        Wait(0.3f);
        Assert.Equal(3, Application.loadedLevel);
        Wait(0.3f);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void LevelSelectionLocksLevelsAndSlidesScreens()
    {
        Start(1, ("levels", 3));
        // With levels at 3, Lock3 is absent and Lock4 is present.
        Assert.Null(Find("Lock3"));
        Assert.NotNull(Find("Lock4"));
        Send("LevelSelection", "LeftPosition");
        Wait(1.1f);
        // After the slide, Screen1 sits one screen width (1280) to the left and Screen2 is
        // centred; only the Right arrow remains.
        Assert.Equal(-1280, Find("Screen1").transform.localPosition.x, 1);
        Assert.Equal(0, Find("Screen2").transform.localPosition.x, 1);
        Assert.Null(Find("Left"));
        Assert.NotNull(Find("Right"));
    }

    [Fact]
    public void UnlockedLevelOpensAfterTheFadeAndBackGoesToTheMenu()
    {
        Start(1, ("levels", 2), ("Carname", "Bus1"));
        // Index 1 counts as unlocked when levels is 2; the locked case with index 2 is in the next
        // test.
        Send("LevelSelection", "CheckLevelIslocked", 1);
        Send("LevelSelection", "Select");
        Assert.NotNull(Find("Loading"));
        Assert.Equal(1, PlayerPrefs.GetInt("currentlevel"));
        // Select writes currentlevel 1 and level 3 before any scene change.
        Assert.Equal(3, PlayerPrefs.GetInt("level"));
        Wait(1.5f);
        // The fader is fully opaque at 1.5 s while scene 1 is still loaded, scene 2 follows by 2.5
        // s, and the fade has cleared again by 4.5 s.
        Assert.Equal(1, Fader.Instance.color.a);
        Assert.Equal(1, Application.loadedLevel);
        Wait(1);
        Assert.Equal(2, Application.loadedLevel);
        Wait(2);
        Assert.Equal(0, Fader.Instance.color.a);
        Start(1);
        Send("LevelSelection", "Back");
        Wait(2.5f);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void LockedLevelIsNotOpened()
    {
        Start(1, ("levels", 2));
        Send("LevelSelection", "CheckLevelIslocked", 2);
        Send("LevelSelection", "Select");
        Wait(3);
        Assert.Null(Find("Loading"));
        Assert.Equal(1, Application.loadedLevel);
        // Key presence is checked rather than GetInt, because 0 is itself a valid level index.
        Assert.False(PlayerPrefs.All.ContainsKey("currentlevel"));
    }

    [Fact]
    public void GameStartsWithTheSavedBusOnTheSavedLevel()
    {
        Start(2, ("Carname", "Bus2"), ("currentlevel", 3));
        Wait(3);
        Assert.Null(Find("Bus1"));
        Assert.Null(Find("Bus3"));
        // Only the saved bus exists. currentlevel 3 shows Level4, so level objects are named from
        // one, and the bus starts at x 600.
        Assert.Equal(600, Find("Bus2").transform.position.x);
        Assert.Null(Find("Level1"));
        Assert.NotNull(Find("Level4"));
        Assert.NotNull(Find("Stop1"));
        Assert.Null(Find("Stop2"));
        // The camera ends 12 units behind the bus and level with it on x.
        Assert.Equal(-12, Camera.main.transform.position.z, 0);
        Assert.Equal(600, Camera.main.transform.position.x, 1);
    }

    [Fact]
    public void ButtonsAndTiltDriveTheBus()
    {
        Play(0);
        Send("Bus1", "RacePressed");
        Send("Bus1", "RightPressed");
        Wait(1);
        Assert.True(Bus.position.z > 2);
        // A positive forward.x after holding right shows the bus has turned toward +x.
        Assert.True(Bus.forward.x > 0.1f);
        Send("Bus1", "SteerReset");
        Send("Bus1", "HandBrakePressed");
        Vector3 at = Bus.position;
        Wait(0.5f);
        // With the hand brake on, z does not change over half a second.
        Assert.Equal(at.z, Bus.position.z);
        Send("Bus1", "HandBrakeUp");
        Send("Bus1", "ReversePressed");
        // Reverse swaps the forward button's sprite and the bus's audio clip, and racing then
        // moves the bus back past its braked position.
        Assert.Equal("ForwardOff", Sprite("Forward"));
        Assert.Equal("Reverse", Bus.GetComponent<AudioSource>().clip.name);
        Send("Bus1", "RacePressed");
        Wait(1);
        Assert.True(Bus.position.z < at.z);
        Send("ControlSwitcher", "ButtonChange");
        Assert.Null(Find("SteeringButtons"));
        Input.acceleration = new Vector3(-2, 0, 0);
        Wait(0.1f);
        // A tilt of -2 still gives a steer input of -1.
        Assert.Equal(-1, Bus.GetComponent<CarControllerV2>().steerInput);
        Send("ControlSwitcher", "SteeringChange");
        Input.acceleration = new Vector3(0.5f, 0, 0);
        Wait(0.1f);
        // After switching back to buttons, a tilt of 0.5 leaves the steer input at -1, so tilt is
        // no longer read.
        Assert.Equal(-1, Bus.GetComponent<CarControllerV2>().steerInput);
        Assert.NotNull(Find("SteeringButtons"));
    }

    [Fact]
    public void ReachingAStopRunsItsEffectAndHandsOver()
    {
        Play(1);
        Send("Bus1", "RacePressed");
        Wait(6);
        // Six seconds of driving on level 1 reach Stop1: the body turns kinematic, the controls
        // hide, the passenger walks out and the pivot faces -x.
        Assert.True(Bus.GetComponent<Rigidbody>().isKinematic);
        Assert.Null(Find("GameControls"));
        Assert.True(Find("Passenger1").transform.localPosition.z > 1);
        Assert.True(Find("Pivot").transform.forward.x < -0.9f);
        Assert.Equal("0", Sprite("completedObjective"));
        Assert.Equal("2", Sprite("NextObjective"));
        // Two seconds later the next stop is active, the controls are back and the pivot faces +z
        // again.
        Wait(2);
        Assert.Null(Find("Stop1"));
        Assert.NotNull(Find("Stop2"));
        Assert.NotNull(Find("GameControls"));
        Assert.Equal(1, Find("Pivot").transform.forward.z, 3);
    }

    [Fact]
    public void LastStopEndsTheLevelWhileEarlierOnesHandOver()
    {
        Play(5);
        // Level index 5 has three stops that hand over, then a fourth stop that ends the level.
        for (int stop = 1; stop <= 3; stop++)
        {
            Send("Bus1", "RacePressed");
            Wait(6);
            Assert.NotNull(Find("Stop" + stop));
            if (stop == 2) Assert.NotNull(Find("Passenger2"));
            // At the third stop, the Repairing image is nearly opaque.
            if (stop == 3) Assert.True(Get<Image>("Repairing").color.a > 0.9f);
            Wait(2);
            Assert.NotNull(Find("Stop" + (stop + 1)));
            Assert.Null(Find("GameOverDialoge"));
            if (stop == 2) Assert.Null(Find("Passenger2"));
        }
        Wait(1);
        // One second after the third handover, the Repairing image is gone.
        Assert.Null(Find("Repairing"));
        Send("Bus1", "RacePressed");
        Wait(8);
        Assert.Null(Find("Stop4"));
        Assert.Equal("GameComplete", Sprite("GameOverImage"));
    }

    [Fact]
    public void CompletedLevelShowsTheDialogAndUnlocksTheNext()
    {
        Play(0);
        Send("Bus1", "RacePressed");
        Wait(8);
        Assert.Equal("GameComplete", Sprite("GameOverImage"));
        // The time is a range because the exact finishing frame depends on the drive; the shown
        // time must match the saved Seconds.
        Assert.InRange(Seconds, 6, 8);
        Assert.Equal(Seconds + " Sec", Get<Text>("TimeGameOver").text);
        Assert.Equal("1000", Get<Text>("ScoreGameOver").text);
        // Finishing the newest open level raises levels from 1 to 2 and shows the Next button.
        Assert.Equal(2, PlayerPrefs.GetInt("levels"));
        Assert.NotNull(Find("Nextbutton"));
    }

    [Fact]
    public void CompletedLevelUnlocksOnlyWhenNewestAndNextStopsAtIndexFour()
    {
        Start(2, ("Carname", "Bus1"));
        // With neither level key seeded, a completion still leaves levels at 2.
        Send("Main Camera", "GameOverMessage", 1);
        Assert.Equal(2, PlayerPrefs.GetInt("levels"));
        Play(2, 3);
        Send("Main Camera", "GameOverMessage", 1);
        // Completing index 2 with levels at 3 raises levels to 4, while replaying the older index
        // 0 leaves it at 4.
        Assert.Equal(4, PlayerPrefs.GetInt("levels"));
        Play(0, 4);
        Send("Main Camera", "GameOverMessage", 1);
        Assert.Equal(4, PlayerPrefs.GetInt("levels"));
        Assert.NotNull(Find("Nextbutton"));
        Play(4, 5);
        Send("Main Camera", "GameOverMessage", 1);
        // Index 4 completes without a Next button.
        Assert.Null(Find("Nextbutton"));
    }

    [Fact]
    public void LevelFailsWhenItsTimeRunsOut()
    {
        Play(1);
        // Together with the 0.1 s that Start waits, the level is still running at 79.9 s and over
        // by 80.3 s, and the dialog shows 80 Sec.
        Wait(79.8f);
        Assert.Null(Find("GameOverDialoge"));
        Wait(0.4f);
        Assert.Equal("GameOver", Sprite("GameOverImage"));
        Assert.Equal("80 Sec", Get<Text>("TimeGameOver").text);
        Assert.Null(Find("Nextbutton"));
    }

    [Fact]
    public void TimerDoesNotRunOutWhilePaused()
    {
        Play(0);
        Wait(50);
        Send("Main Camera", "PauseGame");
        Wait(20);
        Assert.Null(Find("GameOverDialoge"));
        // The 20 paused seconds are not counted, and 11 more running seconds after resuming are
        // enough to run out.
        Assert.Equal(50, Seconds);
        Send("Main Camera", "ResumeGame");
        Wait(11);
        Assert.Equal("GameOver", Sprite("GameOverImage"));
    }

    [Fact]
    public void PauseFreezesTheBusAndTimerUntilResumed()
    {
        Play(0);
        Send("Bus1", "RacePressed");
        Wait(1);
        Send("Main Camera", "PauseGame");
        Vector3 at = Bus.position;
        int seconds = Seconds;
        Assert.NotNull(Find("PauseDialoge"));
        Assert.Null(Find("GameControls"));
        Wait(2);
        // While paused, neither the bus's z nor the timer moves.
        Assert.Equal(at.z, Bus.position.z);
        Assert.Equal(seconds, Seconds);
        Send("Main Camera", "ResumeGame");
        Assert.Null(Find("PauseDialoge"));
        // The throttle is pressed again after resuming before movement is checked.
        Send("Bus1", "RacePressed");
        Wait(1);
        Assert.True(Bus.position.z > at.z);
        Assert.True(Seconds > seconds);
    }

    [Fact]
    public void PauseIsIgnoredAfterGameOver()
    {
        Play(0);
        Send("Main Camera", "GameOverMessage", 2);
        Send("Main Camera", "PauseGame");
        Assert.Null(Find("PauseDialoge"));
        // A GameOverMessage with 2 ends the game, after which PauseGame neither opens the dialog
        // nor sets the static pause flag.
        Assert.False(GameController.IsGamePaused);
    }

    [Fact]
    public void NextLevelRestartAndMainMenu()
    {
        Play(0);
        Send("Bus1", "RacePressed");
        Wait(8);
        Send("Main Camera", "NextButton");
        Assert.Null(Find("GameOverDialoge"));
        Assert.Null(Find("Level1"));
        Assert.NotNull(Find("Level2"));
        Send("Bus1", "RacePressed");
        Wait(2);
        // The second level starts the bus at x 200.
        Assert.Equal(200, Bus.position.x);
        Assert.True(Bus.position.z > 2);
        Send("Main Camera", "PauseGame");
        Send("Main Camera", "RestartGame");
        Assert.Null(Find("PauseDialoge"));
        // Restart also closes the pause dialog, returns the bus to z 0 and resets Seconds to 0.
        Assert.Equal(0, Bus.position.z);
        Assert.Equal(0, Seconds);
        Send("Main Camera", "MainMenuButton");
        Wait(4);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void LightsButtonSwapsHeadlightsAndSceneLight()
    {
        Play(0);
        // The scene light is found before the first click; the checks after the click use this
        // reference.
        GameObject sceneLight = Find("Lights");
        Button lights = Camera.main.GetComponent<GameController>().Lights;
        lights.onClick.Invoke();
        // One click turns on every light under the bus and switches off the scene light, and a
        // second click reverses both.
        Assert.All(Find("Bus1").GetComponentsInChildren<Light>(), light => Assert.True(light.enabled));
        Assert.False(sceneLight.activeSelf);
        lights.onClick.Invoke();
        Assert.All(Find("Bus1").GetComponentsInChildren<Light>(), light => Assert.False(light.enabled));
        Assert.True(sceneLight.activeSelf);
    }

    [Fact]
    public void CameraViewsSwingTheCameraAroundTheBus()
    {
        Play(0);
        Wait(3);
        // The camera starts more than 10 units behind the bus, and the two pivot messages swing it
        // in front and back again within 3 s each.
        Assert.True(Camera.main.transform.position.z < -10);
        Send("Pivot", "SetcameraFlag");
        Wait(3);
        Assert.True(Camera.main.transform.position.z > 10);
        Send("Pivot", "SetCameraFlagfront");
        Wait(3);
        Assert.True(Camera.main.transform.position.z < -10);
    }

    [Fact]
    public void AdTestButtonsReachTheAdStandIns()
    {
        Start(4);
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // Console output is captured only around the presses and restored before the assertion.
        Console.SetOut(output);
        foreach (string label in new[] { "Instertitial Ad", "Banner Ad", "Leatbold Ad" })
        {
            // Each label is pressed for one frame.
            Engine.Pressed = label;
            Engine.Frame();
        }
        Console.SetOut(console);
        // Output lines are split with empties dropped and compared in order, so any extra, missing
        // or reordered line fails.
        Assert.Equal(new[] { "AdMob: interstitial loaded", "AdMob: SmartBanner banner loaded at BottomLeft", "AdMob: banner shown",
            "AdMob: interstitial shown", "Ad: Leadbolt interstitial" }, output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }
}
