/*
 * Builds each scene's objects in code and wires their components' fields, as a Unity scene file
 * would. Register maps scene indexes to builder methods, and Engine.Load runs them with loading
 * set. Components created during a build get no Awake until the builder returns, and then only
 * those on active objects. Make creates and parents an object, and Ui puts a RectTransform on it
 * first. Off and At hand back their argument, so the calls can nest.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code as Unity's scene files would hold them: 0 main menu, 1 level
/// selection, 2 game, 3 bus shop, 4 ad test. Art that a scene refers to is a blank sprite or clip.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Scene 0 creates nothing, so the only objects in it are those marked to be kept across
        // loads.
        Engine.Scenes[0] = () => { };
        Engine.Scenes[1] = LevelSelection;
        Engine.Scenes[2] = Game;
        Engine.Scenes[3] = Shop;
        Engine.Scenes[4] = () => Make("AdTest", null, typeof(testscene));
    }

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject g = new GameObject(name, components);
        // Passing false keeps localPosition as it is, so coordinates given to At are relative to
        // the parent; a null parent makes a root object.
        g.transform.SetParent(parent, false);
        return g;
    }

    /// <summary>
    /// RectTransform is listed first, so the GameObject swaps it for its default Transform before
    /// any other component is added.
    /// </summary>
    static GameObject Ui(string name, Transform parent, params Type[] components) =>
        Make(name, parent, components.Prepend(typeof(RectTransform)).ToArray());

    static Text Label(string name, Transform parent) => Ui(name, parent, typeof(Text)).GetComponent<Text>();

    static GameObject Off(GameObject g)
    {
        // Load's wake pass skips an object made inactive while the builder runs; its behaviours
        // get Awake only when a later SetActive(true) calls Engine.Wake.
        g.SetActive(false);
        return g;
    }

    static GameObject At(GameObject g, float x, float y, float z)
    {
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static void LevelSelection()
    {
        LevelSelectionScript menu = Make("LevelSelection", null, typeof(LevelSelectionScript), typeof(AudioSource)).GetComponent<LevelSelectionScript>();
        Transform canvas = Ui("Canvas", null).transform;
        // Leftp and Rightp are 1280 either side of centerp, and Screen2 starts at Rightp's
        // position while Screen1 sits at centerp's.
        menu.Leftp = At(Ui("Leftp", canvas), -1280, 0, 0);
        menu.centerp = Ui("centerp", canvas);
        menu.Rightp = At(Ui("Rightp", canvas), 1280, 0, 0);
        menu.Screen1 = Ui("Screen1", canvas);
        menu.Screen2 = At(Ui("Screen2", canvas), 1280, 0, 0);
        menu.Left = Ui("Left", canvas, typeof(Button));
        menu.Right = Off(Ui("Right", canvas, typeof(Button)));
        menu.BackButton = Ui("BackButton", canvas, typeof(Button));
        menu.Loading = Off(Ui("Loading", canvas));
        // This makes ten inactive locks, Lock1 to Lock5 under Screen1 and Lock6 to Lock10 under
        // Screen2, stored at index i - 1, so locks[5] is Lock6.
        menu.locks = Enumerable.Range(1, 10).Select(i => Off(Ui("Lock" + i, (i <= 5 ? menu.Screen1 : menu.Screen2).transform)).transform).ToArray();
        menu.Click = new AudioClip { name = "ButtonClick" };
    }

    static void Shop()
    {
        // Camera.main looks for the MainCamera tag.
        Make("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        GunSelection shop = Make("Shop", null, typeof(GunSelection), typeof(AudioSource)).GetComponent<GunSelection>();
        Transform canvas = Ui("Canvas", null).transform;
        shop.Guns = new GameObject[3];
        shop.Specs = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The buses are 20 apart along x, and each one's bounds are centred on it, with
            // lengths 10, 11 and 12 along z.
            shop.Guns[i] = At(Make("Bus" + (i + 1), null, typeof(Renderer)), 20 * i, 0, 0);
            shop.Guns[i].GetComponent<Renderer>().bounds = new Bounds(shop.Guns[i].transform.position, new Vector3(3, 3, 10 + i));
            shop.Specs[i] = Ui("Specs" + (i + 1), canvas);
            shop.Specs[i].SetActive(i == 0);
        }
        // BodyRenders and Guns share one array, so a change made through either shows in both.
        shop.BodyRenders = shop.Guns;
        shop.CashyouHave = Label("CashyouHave", canvas);
        shop.CarPrice = Label("CarPrice", canvas);
        shop.Totalcash = Label("Totalcash", canvas);
        shop.Locked = Ui("Locked", canvas);
        shop.buyButton = Ui("buyButton", canvas, typeof(Button));
        shop.UpgradeButton = Ui("UpgradeButton", canvas, typeof(Button));
        shop.UpgradePanal = At(Ui("UpgradePanal", canvas), 0, 474, 0);
        shop.buttonClick = new AudioClip { name = "ButtonClick" };
    }

    static void Game()
    {
        // The camera carries GameController, GameManager and SmoothFollow. (0, 5, -12) is where
        // SmoothFollow's defaults, height 5 and distance 12, would place it behind a target at the
        // origin facing +z.
        GameObject camera = At(Make("Main Camera", null, typeof(Camera), typeof(GameController), typeof(GameManager), typeof(SmoothFollow)), 0, 5, -12);
        camera.tag = "MainCamera";
        GameController game = camera.GetComponent<GameController>();
        GameManager manager = camera.GetComponent<GameManager>();
        Make("Lights", null, typeof(Light));
        Transform canvas = Ui("Canvas", null).transform;

        // The driving controls; parking hides them at a stop.
        Transform controls = (game.GameControls = Ui("GameControls", canvas)).transform;
        game.PauseButton = Ui("PauseButton", controls, typeof(Button));
        game.RaceButton = Ui("RaceButton", controls, typeof(Button)).GetComponent<Button>();
        game.Lights = Ui("Lights", controls, typeof(Button)).GetComponent<Button>();
        // Every bus's Inputmanager is handed this same Forward image, and likewise the Reverse
        // image and the steering buttons.
        Image forward = Ui("Forward", controls, typeof(Button), typeof(Image)).GetComponent<Image>();
        Image reverse = Ui("Reverse", controls, typeof(Button), typeof(Image)).GetComponent<Image>();
        Ui("HandBrake", controls, typeof(Button));
        GameObject steering = Ui("SteeringButtons", controls);
        GameObject left = Ui("Left", steering.transform, typeof(Button));
        GameObject right = Ui("Right", steering.transform, typeof(Button));

        // The steering buttons are on at the start, tilt steering off.
        ControlSwitcher switcher = Ui("ControlSwitcher", canvas, typeof(ControlSwitcher)).GetComponent<ControlSwitcher>();
        switcher.controls = steering;
        switcher.Steeringtick = Off(Ui("Steeringtick", switcher.transform));
        switcher.Buttonstick = Ui("Buttonstick", switcher.transform);

        game.PauseDialoge = Off(Ui("PauseDialoge", canvas));
        // The dialog starts inactive but its children do not, so they all become active in the
        // hierarchy together when the dialog is shown.
        Transform dialog = (game.GameOverDialoge = Off(Ui("GameOverDialoge", canvas))).transform;
        game.GameOverImage = Ui("GameOverImage", dialog, typeof(Image));
        game.TimeGameOver = Ui("TimeGameOver", dialog, typeof(Text));
        game.ScoreGameOver = Ui("ScoreGameOver", dialog, typeof(Text));
        game.text = Label("text", dialog);
        game.Nextbutton = Ui("Nextbutton", dialog, typeof(Button));
        game.GameOver = new Sprite { name = "GameOver" };
        game.GameComplete = new Sprite { name = "GameComplete" };
        manager.completedObjective = Off(Ui("completedObjective", canvas, typeof(Image)));
        manager.NextObjective = Off(Ui("NextObjective", canvas, typeof(Image)));
        manager.Click = new AudioClip { name = "ButtonClick" };
        GameObject repairing = Off(Ui("Repairing", canvas, typeof(Image)));
        // Repairing starts inactive and fully transparent, with alpha 0.
        repairing.GetComponent<Image>().color = new Color(1, 1, 1, 0);

        game.Cars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // All three buses are built and left active in every game scene, each with its own
            // controller, input and parking components.
            GameObject bus = game.Cars[i] = Make("Bus" + (i + 1), null, typeof(Rigidbody), typeof(CarControllerV2), typeof(parking), typeof(Rotation), typeof(Inputmanager), typeof(AudioSource));
            // Rotation is disabled, so tilt does not drive steerInput until something enables it.
            bus.GetComponent<Rotation>().enabled = false;
            CarControllerV2 car = bus.GetComponent<CarControllerV2>();
            car.frontSound = new AudioClip { name = "Front" };
            car.reverseSound = new AudioClip { name = "Reverse" };
            Inputmanager input = bus.GetComponent<Inputmanager>();
            input.car = car;
            input.Left = left;
            input.Right = right;
            input.forwardrenderer = forward;
            input.reverserenderer = reverse;
            input.sprites = new[] { "ForwardOn", "ForwardOff", "ReverseOff", "ReverseOn" }.Select(n => new Sprite { name = n }).ToArray();
            parking park = bus.GetComponent<parking>();
            park.Controls = game.GameControls;
            park.Repairing = repairing;
            // Pivot sits 2 above each bus and Arrow 4 above it; as children of the bus, both move
            // with it.
            At(Make("Pivot", bus.transform, typeof(CubeRotate)), 0, 2, 0);
            for (int l = 0; l < 2; l++) Make("HeadLight", bus.transform, typeof(Light)).GetComponent<Light>().enabled = false;
            park.Arrow = At(Make("Arrow", bus.transform), 0, 4, 0).transform;
        }

        // Each level starts on its own spawn point and has its stops straight ahead, 40 apart.
        int[] stops = { 1, 2, 3, 3, 3, 4, 4, 4, 4, 4 };
        // Stop kinds cycle by s % 3, so a four-stop level gets Pick, Drop, Repair, Pick.
        string[] kinds = { "Pick", "Drop", "Repair" };
        game.levels = new Transform[10];
        game.buspositions = new Transform[10];
        for (int l = 0; l < 10; l++)
        {
            // Spawn points are 200 apart along x at height 1; level 3 (l = 2) spawns at (400, 1,
            // 0).
            game.buspositions[l] = At(Make("Spawn" + (l + 1), null), 200 * l, 1, 0).transform;
            // Every level object starts inactive, and its stops and passengers with it.
            Levels level = Off(Make("Level" + (l + 1), null, typeof(Levels))).GetComponent<Levels>();
            game.levels[l] = level.transform;
            level.level = new GameObject[stops[l]];
            for (int s = 0; s < stops[l]; s++)
            {
                // A level's root is at the origin, so a stop's local and world positions agree;
                // level 2, stop 3 is at (200, 0, 120).
                GameObject stop = level.level[s] = At(Make("Stop" + (s + 1), level.transform, typeof(Tags)), 200 * l, 0, 40 * (s + 1));
                stop.tag = kinds[s % 3];
                // Tag holds the 1-based stop number, which is the same series in every level.
                stop.GetComponent<Tags>().Tag = s + 1;
                // The loop test ends at once on Repair stops, so they get no passengers. Other
                // stops get two, at x -4 and -5 beside the stop, active only on Pick stops.
                for (int p = 0; p < 2 && stop.tag != "Repair"; p++)
                {
                    At(Make("Passenger" + (p + 1), stop.transform, typeof(CharacterManager)), -4 - p, 0, 0).SetActive(stop.tag == "Pick");
                }
                // This is a flat box, 8 by 8 and 0.2 high, centred on the stop.
                Make("Collider", stop.transform, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(8, 0.2f, 8);
            }
        }
    }
}
