// Stand-in for the LeanTween library: the tweens and eases the game uses, advanced on Engine.Ticked each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only the eases the game names; the library's LeanTweenType has many more, such as easeInQuad and
/// easeOutBounce.
/// </summary>
public enum LeanTweenType { linear, easeOutSine, easeInOutSine, easeInOutQuad, easeInOutCubic, easeInCirc, easeOutCirc, easeOutExpo, easeOutBack }

public static class LeanTween
{
    private static readonly List<LTDescr> _tweens = new List<LTDescr>();

    static LeanTween()
    {
        Engine.Ticked += Update;
        Engine.Resetting += _tweens.Clear;
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(new LTDescr(gameObject, time, (d, e) => d.onUpdateFloat?.Invoke(from * (1f - e) + to * e)));
    }

    public static LTDescr value(GameObject gameObject, Vector2 from, Vector2 to, float time)
    {
        return Add(new LTDescr(gameObject, time, (d, e) => d.onUpdateVector2?.Invoke(from * (1f - e) + to * e)));
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = t.localScale;
        return Add(new LTDescr(gameObject, time, (d, e) => t.localScale = from * (1f - e) + to * e));
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = t.localPosition;
        return Add(new LTDescr(gameObject, time, (d, e) => t.localPosition = from * (1f - e) + to * e));
    }

    // Stops every tween on the object; their onComplete is not called.
    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr tween in _tweens)
        {
            if (tween.gameObject == gameObject)
            {
                tween.done = true;
            }
        }
        _tweens.RemoveAll(t => t.done);
    }

    private static LTDescr Add(LTDescr tween)
    {
        _tweens.Add(tween);
        return tween;
    }

    // Tweens started during this pass wait for the next frame.
    private static void Update()
    {
        foreach (LTDescr tween in _tweens.ToArray())
        {
            if (!tween.done)
            {
                tween.Advance();
            }
        }
        _tweens.RemoveAll(t => t.done);
    }
}

/// <summary>
/// Has no delay, repeat count, pause, resume or id, which the library's LTDescr offers.
/// </summary>
public class LTDescr
{
    private readonly float _time;
    private readonly Action<LTDescr, float> _apply;
    private float _passed;
    private LeanTweenType _ease = LeanTweenType.linear;
    private AnimationCurve _curve;
    private bool _pingPong;
    private bool _backwards;
    private bool _ignoreTimeScale;
    private Action _onComplete;

    internal readonly GameObject gameObject;
    internal Action<float> onUpdateFloat;
    internal Action<Vector2> onUpdateVector2;
    internal bool done;

    internal LTDescr(GameObject gameObject, float time, Action<LTDescr, float> apply)
    {
        this.gameObject = gameObject;
        _time = time;
        _apply = apply;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate) { onUpdateFloat = onUpdate; return this; }
    public LTDescr setOnUpdate(Action<Vector2> onUpdate) { onUpdateVector2 = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { _onComplete = onComplete; return this; }
    public LTDescr setEase(LeanTweenType ease) { _ease = ease; return this; }
    public LTDescr setEase(AnimationCurve curve) { _curve = curve; return this; }
    public LTDescr setEaseOutExpo() => setEase(LeanTweenType.easeOutExpo);
    public LTDescr setEaseInOutQuad() => setEase(LeanTweenType.easeInOutQuad);
    public LTDescr setEaseInOutCubic() => setEase(LeanTweenType.easeInOutCubic);
    public LTDescr setEaseInCirc() => setEase(LeanTweenType.easeInCirc);
    public LTDescr setEaseOutCirc() => setEase(LeanTweenType.easeOutCirc);
    // Runs there and back forever, one leg per duration.
    public LTDescr setLoopPingPong() { _pingPong = true; return this; }
    public LTDescr setIgnoreTimeScale(bool ignore) { _ignoreTimeScale = ignore; return this; }

    internal void Advance()
    {
        // A tween whose object was destroyed is dropped, as LeanTween does.
        if (gameObject == null)
        {
            done = true;
            return;
        }
        _passed += _ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float ratio = _time > 0f ? Math.Min(_passed / _time, 1f) : 1f;
        float r = _backwards ? 1f - ratio : ratio;
        _apply(this, _curve != null ? _curve.Evaluate(r) : r <= 0f ? 0f : r >= 1f ? 1f : Ease(_ease, r));
        if (ratio < 1f)
        {
            return;
        }
        if (_pingPong)
        {
            _backwards = !_backwards;
            _passed = _time > 0f ? _passed - _time : 0f;
            return;
        }
        done = true;
        _onComplete?.Invoke();
    }

    private static float Ease(LeanTweenType ease, float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutSine: return MathF.Sin(t * MathF.PI / 2f);
            case LeanTweenType.easeInOutSine: return -(MathF.Cos(MathF.PI * t) - 1f) / 2f;
            case LeanTweenType.easeInOutQuad: return t < .5f ? 2f * t * t : 1f - MathF.Pow(-2f * t + 2f, 2f) / 2f;
            case LeanTweenType.easeInOutCubic: return t < .5f ? 4f * t * t * t : 1f - MathF.Pow(-2f * t + 2f, 3f) / 2f;
            case LeanTweenType.easeInCirc: return 1f - MathF.Sqrt(1f - t * t);
            case LeanTweenType.easeOutCirc: return MathF.Sqrt(1f - (t - 1f) * (t - 1f));
            case LeanTweenType.easeOutExpo: return 1f - MathF.Pow(2f, -10f * t);
            case LeanTweenType.easeOutBack: return 1f + 2.70158f * MathF.Pow(t - 1f, 3f) + 1.70158f * MathF.Pow(t - 1f, 2f);
            default: return t;
        }
    }
}
