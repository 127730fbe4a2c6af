// Stand-in for the NGUI UI kit's tweens: each Begin reuses the tween already on the object, moves its value
// over the duration in the frames and runs its onFinished list when done.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    private float elapsed;

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
        {
            tween = go.AddComponent<T>();
        }
        tween.duration = duration;
        tween.elapsed = 0;
        tween.enabled = true;
        return tween;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        // Progress here is plain linear time, with no animation curve, delay or loop style as
        // NGUI's tweener has. A zero duration jumps to the end on the first update.
        float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
        Sample(t);
        if (t >= 1)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    protected abstract void Sample(float t);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Begin<TweenPosition>(go, duration);
        tween.from = go.transform.localPosition;
        tween.to = pos;
        return tween;
    }

    protected override void Sample(float t)
    {
        transform.localPosition = Vector3.Lerp(from, to, t);
    }
}

public class TweenRotation2 : UITweener
{
    public Quaternion from;
    public Quaternion to;

    public static TweenRotation2 Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation2 tween = Begin<TweenRotation2>(go, duration);
        tween.from = go.transform.localRotation;
        tween.to = rot;
        return tween;
    }

    protected override void Sample(float t)
    {
        transform.localRotation = Quaternion.Lerp(from, to, t);
    }
}

public class TweenAlpha : UITweener
{
    public float from;
    public float to;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = go.GetComponent<UIWidget>().alpha;
        tween.to = alpha;
        return tween;
    }

    protected override void Sample(float t)
    {
        GetComponent<UIWidget>().alpha = Mathf.Lerp(from, to, t);
    }
}
