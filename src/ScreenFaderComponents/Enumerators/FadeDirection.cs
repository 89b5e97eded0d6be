/*
 * Names the two directions a screen fade can run: in or out.
 */
using UnityEngine;

namespace ScreenFaderComponents.Enumerators
{
    public enum FadeDirection
    {
        In,
        Out
    }
}
