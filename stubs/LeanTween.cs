// Small working replacement for the LeanTween tween library, which no package registry here serves
// (not LeanTween's code): only the calls that src/ makes. Tweens run once a frame, after Update.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType { linear, easeInOutQuad }

/// <summary>Four points make a cubic Bezier from the first to the fourth.</summary>
public class LTBezierPath
{
    private readonly Vector3[] pts;

    public LTBezierPath(Vector3[] pts) { this.pts = pts; }

    public Vector3 point(float ratio)
    {
        float u = 1 - ratio;
        return u * u * u * pts[0] + 3 * u * u * ratio * pts[1] + 3 * u * ratio * ratio * pts[2] + ratio * ratio * ratio * pts[3];
    }

    internal Vector3 Tangent(float ratio)
    {
        float u = 1 - ratio;
        return 3 * u * u * (pts[1] - pts[0]) + 6 * u * ratio * (pts[2] - pts[1]) + 3 * ratio * ratio * (pts[3] - pts[2]);
    }
}

public class LTDescr
{
    public int id;
    internal GameObject target;
    internal float duration, delay, passed;
    internal bool ignoreTimeScale, orientToPath2d;
    internal LeanTweenType ease;
    internal Action onComplete;
    internal Action<float> onUpdate;
    // Called when the tween starts, after its delay: takes the start values, gives what sets a ratio.
    internal Func<Action<float>> begin;
    internal Action<float> apply;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { ignoreTimeScale = useUnScaledTime; return this; }
    public LTDescr setOrientToPath2d(bool doesOrient2d) { orientToPath2d = doesOrient2d; return this; }
}

public static class LeanTween
{
    private static readonly List<LTDescr> Tweens = new List<LTDescr>();
    private static int LastId;

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => { Vector3 from = t.position; return ratio => t.position = Vector3.Lerp(from, to, ratio); });
    }

    public static LTDescr move(GameObject gameObject, LTBezierPath to, float time)
    {
        Transform t = gameObject.transform;
        LTDescr tween = null;
        return tween = Add(gameObject, time, () => ratio =>
        {
            t.position = to.point(ratio);
            if (tween.orientToPath2d)
            {
                Vector3 direction = to.Tangent(ratio);
                t.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
            }
        });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => { Vector3 from = t.localScale; return ratio => t.localScale = Vector3.Lerp(from, to, ratio); });
    }

    /// <summary>Stops the tween; an unknown or finished id does nothing.</summary>
    public static void cancel(int uniqueId) => Tweens.RemoveAll(tween => tween.id == uniqueId);

    private static LTDescr Add(GameObject target, float time, Func<Action<float>> begin)
    {
        var tween = new LTDescr { id = ++LastId, target = target, duration = time, begin = begin };
        Tweens.Add(tween);
        return tween;
    }

    internal static void Update()
    {
        foreach (LTDescr tween in Tweens.ToList())
        {
            // Cancelled by another tween's callback this frame, or its object destroyed.
            if (!Tweens.Contains(tween) || tween.target == null)
            {
                Tweens.Remove(tween);
                continue;
            }
            tween.passed += tween.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (tween.passed < tween.delay) continue;

            tween.apply ??= tween.begin();
            float ratio = Mathf.Clamp01((tween.passed - tween.delay) / tween.duration);
            tween.apply(tween.ease == LeanTweenType.easeInOutQuad ? (ratio < 0.5f ? 2 * ratio * ratio : 1 - 2 * (1 - ratio) * (1 - ratio)) : ratio);
            tween.onUpdate?.Invoke(ratio);
            if (ratio >= 1 && Tweens.Remove(tween)) tween.onComplete?.Invoke();
        }
    }
}
