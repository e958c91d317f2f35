// Stand-in for the LeanTween plug-in: scaleX/scaleY tween an object's local scale over the time
// given, advanced every frame; punch goes out and back, setRepeat(-1) repeats forever.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, punch }

public class LTDescr
{
    internal GameObject target;
    internal bool xAxis;
    internal float from, to, duration, elapsed;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal int repeat = 1;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setRepeat(int repeat) { this.repeat = repeat; return this; }

    /// <summary>Moves the tween on; false once it has ended.</summary>
    internal bool Advance(float delta)
    {
        if (target == null) return false;
        elapsed += delta;
        float t = duration <= 0 ? 1 : Math.Min(elapsed / duration, 1f);
        // Punch here is one sine arc out and back. With from 1 and to 1.2, t 0.5 gives 1.2 and t 1
        // returns to 1. The real plug-in's punch curve also swings past the start.
        float value = ease == LeanTweenType.punch ? from + (to - from) * (float)Math.Sin(Math.PI * t) : from + (to - from) * t;
        Vector3 scale = target.transform.localScale;
        if (xAxis) scale.x = value; else scale.y = value;
        target.transform.localScale = scale;
        if (t < 1) return true;
        elapsed = 0;
        return repeat < 0 || --repeat > 0;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr scaleX(GameObject gameObject, float to, float time) { return Add(gameObject, true, to, time); }
    public static LTDescr scaleY(GameObject gameObject, float to, float time) { return Add(gameObject, false, to, time); }

    static LTDescr Add(GameObject gameObject, bool xAxis, float to, float time)
    {
        if (tweens.Count == 0) Engine.Ticked += Update;
        Vector3 scale = gameObject.transform.localScale;
        var tween = new LTDescr { target = gameObject, xAxis = xAxis, from = xAxis ? scale.x : scale.y, to = to, duration = time };
        tweens.Add(tween);
        return tween;
    }

    static void Update()
    {
        tweens.RemoveAll(t => !t.Advance(Time.deltaTime));
        if (tweens.Count == 0) Engine.Ticked -= Update;
    }
}
