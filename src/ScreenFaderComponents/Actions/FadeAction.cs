/*
 * Moves the fader's alpha linearly with the time passed, and sets its State to the running or end
 * value for its direction.
 */
using UnityEngine;
using ScreenFaderComponents.Enumerators;

namespace ScreenFaderComponents.Actions
{
    /// <summary>
    /// Fades the fader's colour in (alpha 0 to 1) or out (1 to 0) over the given seconds. Execute
    /// takes the frame's time.
    /// </summary>
    public class FadeAction : IParametrizedAction
    {
        readonly Fader fader;
        readonly FadeDirection direction;
        readonly float seconds;
        float passed;

        public bool Completed { get; set; }

        public FadeAction(Fader fader, FadeDirection direction, float seconds)
        {
            this.fader = fader;
            this.direction = direction;
            this.seconds = seconds;
        }

        public void Execute(params object[] args)
        {
            // The clamp makes a long frame end the fade exactly. With seconds 0.5, after 15 frames
            // of 1/60 passed is 0.25, and a fade-in alpha is 0.5.
            passed = Mathf.Clamp(passed + (float)args[0], 0, seconds);
            Completed = passed >= seconds;
            if (direction == FadeDirection.In)
            {
                fader.color.a = passed / seconds;
                fader.State = Completed ? FadeState.InEnd : FadeState.In;
            }
            else
            {
                fader.color.a = 1 - passed / seconds;
                fader.State = Completed ? FadeState.OutEnd : FadeState.Out;
            }
        }
    }
}
