/*
 * Runs a queue of fade steps, one step per frame, on a single lazily made instance that survives
 * level loads. Each chained call wraps an action in a closure and enqueues it. Update runs only
 * the head step and dequeues it once it reports completion. OnGUI draws a full-screen texture
 * tinted with color except in the Stop and OutEnd states.
 */
using System.Collections.Generic;
using UnityEngine;
using ScreenFaderComponents.Actions;
using ScreenFaderComponents.Enumerators;

/// <summary>
/// Screen fader kept across level loads. SetColor sets the overlay's colour; FadeIn, Pause, LoadLevel
/// and FadeOut queue steps that run one after another over the frames.
/// </summary>
public class Fader : MonoBehaviour
{
    static Fader instance;

    public Color color = Color.black;
    public FadeState State = FadeState.Stop;

    // Each step runs once a frame and answers whether it has completed.
    readonly Queue<System.Func<bool>> steps = new Queue<System.Func<bool>>();

    public static Fader Instance
    {
        get
        {
            // The instance is made on first access, and DontDestroyOnLoad marks it kept, so later
            // loads do not remove it.
            if (instance == null)
            {
                GameObject fader = new GameObject("Fader");
                instance = fader.AddComponent<Fader>();
                DontDestroyOnLoad(fader);
            }
            return instance;
        }
    }

    public Fader SetColor(Color color)
    {
        // The current alpha is kept, so changing colour mid-fade does not make the opacity jump.
        this.color = new Color(color.r, color.g, color.b, this.color.a);
        return this;
    }

    public Fader FadeIn(float seconds)
    {
        return Then(new FadeAction(this, FadeDirection.In, seconds));
    }

    public Fader FadeOut(float seconds)
    {
        return Then(new FadeAction(this, FadeDirection.Out, seconds));
    }

    public Fader Pause(float seconds)
    {
        return Then(new PauseAction(seconds));
    }

    public Fader LoadLevel(int level)
    {
        return Then(new LoadLevelAction(level));
    }

    Fader Then(IAction action)
    {
        steps.Enqueue(() => { action.Execute(); return action.Completed; });
        return this;
    }

    Fader Then(IParametrizedAction action)
    {
        steps.Enqueue(() => { action.Execute(Time.deltaTime); return action.Completed; });
        return this;
    }

    void Update()
    {
        // A step that finishes on its first run is still dequeued that frame, so the next step
        // begins the following frame and no two steps run in one frame.
        if (steps.Count > 0 && steps.Peek()())
        {
            steps.Dequeue();
        }
    }

    void OnGUI()
    {
        if (State != FadeState.Stop && State != FadeState.OutEnd)
        {
            GUI.color = color;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
        }
    }
}
