// Stand-in for the LeanTween tweening library: scale and move tweens that run over the frames and
// call their completion at the end.
using System;
using UnityEngine;

public enum LeanTweenType { linear, punch, easeSpring }

/// <summary>One running tween, a component of the object it moves.</summary>
public class LTDescr : MonoBehaviour
{
    Action<Vector3> set;
    Vector3 from, to;
    float time, passed;
    LeanTweenType ease;
    Action onComplete;

    internal static LTDescr Begin(GameObject target, Vector3 from, Action<Vector3> set, Vector3 to, float time)
    {
        LTDescr tween = target.AddComponent<LTDescr>();
        tween.from = from;
        tween.set = set;
        tween.to = to;
        tween.time = time;
        return tween;
    }

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    void Update()
    {
        passed = Math.Min(passed + Time.deltaTime, time);
        float progress = passed / time;
        // A punch goes out toward the target and comes back to where it started.
        set(from + (to - from) * (ease == LeanTweenType.punch ? (float)Math.Sin(progress * Math.PI) : progress));
        if (passed < time) return;
        enabled = false;
        onComplete?.Invoke();
    }
}

public static class LeanTween
{
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) =>
        LTDescr.Begin(gameObject, gameObject.transform.localScale, v => gameObject.transform.localScale = v, to, time);

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time) =>
        LTDescr.Begin(rectTrans.gameObject, rectTrans.anchoredPosition3D, v => rectTrans.anchoredPosition3D = v, to, time);
}
