// Stand-in for the iTween animation library: MoveTo over its default second, run on the LeanTween
// stand-in's tween.
using System;
using System.Collections;
using UnityEngine;

public class iTween
{
    public enum LoopType { none }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Transform t = target.transform;
        bool local = args["islocal"] is true;
        Vector3 from = local ? t.localPosition : t.position, to = from;
        for (int i = 0; i < 3; i++) if (args["xyz"[i].ToString()] is object value) to[i] = Convert.ToSingle(value);
        LTDescr.Begin(target, from, v => { if (local) t.localPosition = v; else t.position = v; }, to, 1f);
    }
}
