namespace ScreenFaderComponents.Actions
{
    /// <summary>
    /// Waits the given seconds with the screen as it is. Execute takes the frame's time.
    /// </summary>
    public class PauseAction : IParametrizedAction
    {
        readonly float seconds;
        float passed;

        public bool Completed { get; set; }

        public PauseAction(float seconds)
        {
            this.seconds = seconds;
        }

        public void Execute(params object[] args)
        {
            passed += (float)args[0];
            Completed = passed >= seconds;
        }
    }
}
