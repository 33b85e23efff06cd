// A small working replacement for the LeanTween library, written from its callers in src/: each tween
// moves a transform toward an absolute target over the given time, stepped by the stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This stub has only three ease types; LeanTween's own LeanTweenType has many more, such as
/// easeInOutQuad.
/// </summary>
public enum LeanTweenType
{
    linear,
    easeOutBack,
    easeInBack
}

public class LTDescr
{
    internal GameObject target;
    internal Action<float> apply;
    internal float time, done;
    internal LeanTweenType ease;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType type)
    {
        ease = type;
        return this;
    }

    public LTDescr setOnComplete(Action action)
    {
        onComplete = action;
        return this;
    }

    internal float eased()
    {
        const float back = 1.70158f;
        float t = done;
        if (ease == LeanTweenType.easeInBack) return t * t * ((back + 1) * t - back);
        if (ease == LeanTweenType.easeOutBack) return (t - 1) * (t - 1) * ((back + 1) * (t - 1) + back) + 1;
        return t;
    }
}

public static class LeanTween
{
    /// <summary>
    /// Nothing steps these tweens but the stub engine's frame, which calls update once per frame;
    /// LeanTween itself runs from a component that it adds to the scene.
    /// </summary>
    static List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr moveLocalX(GameObject g, float x, float time)
    {
        Transform t = g.transform;
        float from = t.localPosition.x;
        return add(g, time, e => t.localPosition = new Vector3(Mathf.LerpUnclamped(from, x, e), t.localPosition.y, t.localPosition.z));
    }

    public static LTDescr moveLocalY(GameObject g, float y, float time)
    {
        Transform t = g.transform;
        float from = t.localPosition.y;
        return add(g, time, e => t.localPosition = new Vector3(t.localPosition.x, Mathf.LerpUnclamped(from, y, e), t.localPosition.z));
    }

    public static LTDescr moveLocal(GameObject g, Vector3 to, float time)
    {
        Vector3 from = g.transform.localPosition;
        return add(g, time, e => g.transform.localPosition = Vector3.LerpUnclamped(from, to, e));
    }

    public static LTDescr scale(GameObject g, Vector3 to, float time)
    {
        Vector3 from = g.transform.localScale;
        return add(g, time, e => g.transform.localScale = Vector3.LerpUnclamped(from, to, e));
    }

    public static LTDescr rotateZ(GameObject g, float z, float time)
    {
        float from = g.transform.localEulerAngles.z;
        return add(g, time, e => g.transform.localEulerAngles = new Vector3(0, 0, Mathf.LerpUnclamped(from, z, e)));
    }

    /// <summary>A tween of time 0 lands at once.</summary>
    static LTDescr add(GameObject g, float time, Action<float> apply)
    {
        var tween = new LTDescr { target = g, apply = apply, time = time };
        if (time <= 0) apply(1); else tweens.Add(tween);
        return tween;
    }

    /// <summary>One frame of every tween; those of destroyed objects go with them.</summary>
    public static void update()
    {
        tweens.RemoveAll(t => t.target.destroyed);
        foreach (var tween in tweens.ToArray())
        {
            tween.done = Math.Min(1, tween.done + Time.deltaTime / tween.time);
            tween.apply(tween.eased());
            if (tween.done < 1) continue;
            tweens.Remove(tween);
            tween.onComplete?.Invoke();
        }
    }
}
