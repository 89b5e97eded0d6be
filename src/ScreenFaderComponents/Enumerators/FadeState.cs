/*
 * Names fade phases: fading in or out, stopped, and each fade's end.
 */
using UnityEngine;

namespace ScreenFaderComponents.Enumerators
{
    public enum FadeState
    {
        In,
        Out,
        Stop,
        InEnd,
        OutEnd
    }
}
