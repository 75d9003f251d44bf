// Stand-in for NGUI's tweens: a tween plays while enabled, moving a 0..1 factor by game time over
// `duration` (forward or reverse, linear), applies it, and at the end disables itself and calls
// `onFinished` (the host binds scene callbacks there). Alpha is only kept, not drawn.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public Action onFinished;

    float factor;
    bool forward = true;
    bool playing;

    public void ResetToBeginning()
    {
        factor = forward ? 0f : 1f;
        Begin();
    }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    void Play(bool isForward)
    {
        forward = isForward;
        enabled = true;
    }

    protected void Update()
    {
        if (!playing) Begin();
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        factor = Math.Clamp(factor + (forward ? step : -step), 0f, 1f);
        Apply(factor);
        if (forward ? factor >= 1f : factor <= 0f)
        {
            playing = false;
            enabled = false;
            if (onFinished != null) onFinished();
        }
    }

    void Begin()
    {
        playing = true;
        OnBegin();
        Apply(factor);
    }

    protected virtual void OnBegin() { }
    protected abstract void Apply(float f);
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    public float value = 1f;

    protected override void Apply(float f) { value = from + (to - from) * f; }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Apply(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;

    Vector3 start;

    protected override void OnBegin() { start = from != null ? from.position : transform.position; }

    protected override void Apply(float f)
    {
        if (to == null) return;
        transform.position = Vector3.Lerp(from != null ? from.position : start, to.position, f);
    }
}
