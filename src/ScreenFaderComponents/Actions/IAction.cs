/*
 * Declares two action contracts, run without or with arguments, each exposing a settable
 * completion flag.
 */
using UnityEngine;

namespace ScreenFaderComponents.Actions
{
    public interface IAction
    {
        void Execute();

        bool Completed { get; set; }
    }

    public interface IParametrizedAction
    {
        void Execute(params object[] args);

        bool Completed { get; set; }
    }
}
