// Replacement for the LeanTween tweening library (not the original): moves LTRects and game objects
// and fades LTRects over time. Tweens advance each frame with scaled time, driven by the Update of a
// hidden object, and call their completion once.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTRect
{
    public Rect rect;
    public float alpha = 1;
    public LTRect(float x, float y, float width, float height) { rect = new Rect(x, y, width, height); }
}

/// <summary>
/// Only two ease types exist in this stub; LeanTween offers many more, such as easeInQuad and
/// easeOutBounce.
/// </summary>
public enum LeanTweenType { linear, easeOutQuad }

public class LTDescr
{
    internal float time, delay, passed;
    internal LeanTweenType ease;
    internal Func<Action<float>> begin;
    internal Action<float> apply;
    internal Action onComplete;
    internal object onCompleteParam;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setDelay(float seconds) { delay = seconds; return this; }
    public LTDescr setOnComplete(Action action) { onComplete = action; return this; }
    /// <summary>
    /// The parameter is stored but never passed on, because completions here take no argument.
    /// LeanTween hands it to an Action&lt;object&gt; completion.
    /// </summary>
    public LTDescr setOnCompleteParam(object param) { onCompleteParam = param; return this; }

    /// <summary>Advances by dt; true once finished.</summary>
    internal bool Advance(float dt)
    {
        passed += dt;
        if (passed < delay) return false;
        apply ??= begin();
        float t = time <= 0 ? 1 : Math.Min(1, (passed - delay) / time);
        apply(ease == LeanTweenType.easeOutQuad ? t * (2 - t) : t);
        if (t < 1) return false;
        onComplete?.Invoke();
        return true;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static GameObject driver;

    class Driver : MonoBehaviour
    {
        void Update()
        {
            foreach (var d in tweens.ToArray())
                if (d.Advance(Time.deltaTime)) tweens.Remove(d);
        }
    }

    static LTDescr Add(float time, Func<Action<float>> begin)
    {
        if (!driver)
        {
            tweens.Clear();
            driver = new GameObject("LeanTween") { hideFlags = HideFlags.HideInHierarchy };
            driver.AddComponent<Driver>();
        }
        var d = new LTDescr { time = time, begin = begin };
        tweens.Add(d);
        return d;
    }

    public static LTDescr move(LTRect ltRect, Vector2 to, float time) => Add(time, () =>
    {
        var from = new Vector3(ltRect.rect.x, ltRect.rect.y, 0);
        return t =>
        {
            var p = Vector3.Lerp(from, new Vector3(to.x, to.y, 0), t);
            ltRect.rect.x = p.x;
            ltRect.rect.y = p.y;
        };
    });

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) => Add(time, () =>
    {
        var from = gameObject.transform.position;
        return t => gameObject.transform.position = Vector3.Lerp(from, to, t);
    });

    public static LTDescr alpha(LTRect ltRect, float to, float time) => Add(time, () =>
    {
        float from = ltRect.alpha;
        return t => ltRect.alpha = from + (to - from) * t;
    });
}
