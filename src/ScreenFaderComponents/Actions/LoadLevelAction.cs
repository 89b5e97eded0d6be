using UnityEngine;

namespace ScreenFaderComponents.Actions
{
    /// <summary>
    /// Loads a level; it completes at once, and the load takes place at the end of the frame.
    /// </summary>
    public class LoadLevelAction : IAction
    {
        readonly int level;

        public bool Completed { get; set; }

        public LoadLevelAction(int level)
        {
            this.level = level;
        }

        public void Execute()
        {
            Application.LoadLevel(level);
            Completed = true;
        }
    }
}
