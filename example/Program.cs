// The console host: registers the scenes, loads the one named by the first argument (0 when none),
// then runs the player's commands from standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Register must run first, because Start looks the index up in Engine.Scenes, and an index with no
// builder throws from the dictionary.
Scenes.Register();
Engine.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
for (string line; (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    // These are the words after the command, joined again by single spaces, so "click  Play
    // Button" gives "Play Button".
    string rest = string.Join(" ", words.Skip(1));
    try
    {
        switch (words[0])
        {
            // This only queues the level, and Engine.Frame loads it at the frame's end, so the new
            // scene appears only after a following wait.
            case "load": Application.LoadLevel(int.Parse(rest)); break;
            // The frame count is the seconds divided by FrameTime, rounded: "wait 0.5" runs 30
            // frames of 1/60 second, and zero or a negative time runs none.
            case "wait": for (int i = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Engine.FrameTime); i > 0; i--) Engine.Frame(); break;
            case "send": Send(words); break;
            case "click": Click(rest); break;
            // GUI.Button answers true for this text during the next frame's OnGUI, and Frame then
            // clears it, so the press lasts one frame.
            case "gui": Engine.Pressed = rest; break;
            case "tilt": Input.acceleration = new Vector3(float.Parse(rest, CultureInfo.InvariantCulture), 0, 0); break;
            case "show": Show(); break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
    }
    catch (FormatException) { Console.WriteLine("not a number: " + rest); }
}

// send OBJECT METHOD [NUMBER]: what a scene button's wired call does.
static void Send(string[] words)
{
    int end = words.Length;
    // A trailing integer is the message's argument: "send Level Manager Load 3" gives number 3,
    // method "Load" and name "Level Manager".
    int? number = int.TryParse(words[end - 1], out int n) ? n : null;
    if (number != null) end--;
    string name = string.Join(" ", words[1..(end - 1)]);
    GameObject target = GameObject.Find(name);
    if (target == null) Console.WriteLine("no active object: " + name);
    else target.SendMessage(words[end - 1], number);
}

static void Click(string name)
{
    Button button = Engine.World.Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
    if (button == null) Console.WriteLine("no active button: " + name);
    else button.onClick.Invoke();
}

static void Show()
{
    foreach (GameObject g in Engine.World.Where(g => g.activeInHierarchy))
    {
        Console.WriteLine(g.name + " " + g.transform.position
            + (g.GetComponent<Text>() is Text text ? " text: " + text.text : "")
            + (g.GetComponent<Image>()?.sprite is Sprite sprite ? " sprite: " + sprite.name : ""));
    }
    foreach (var pref in PlayerPrefs.All) Console.WriteLine(pref.Key + " = " + pref.Value);
}
