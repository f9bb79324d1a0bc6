// Stand-in for LeanTween, LTDescr and LeanTweenType (LeanTween asset): linear tweens advanced by UnityEngine.Engine.Tick.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
    easeOutSine,
    easeInBounce
}

// One running tween: moves a value linearly from `from` to `to` over `time` seconds (eases are ignored).
public class LTDescr
{
    internal GameObject gameObject;
    internal Vector3 from;
    internal Vector3 to;
    internal float time;
    internal float passed;
    internal bool loopPingPong;
    internal bool finished;
    internal Action<Vector3> setter;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType easeType)
    {
        return this;
    }

    public LTDescr setEaseSpring()
    {
        return this;
    }

    public LTDescr setFrom(float from)
    {
        this.from = new Vector3(from, from, from);
        return this;
    }

    public LTDescr setLoopPingPong()
    {
        loopPingPong = true;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    // Returns true when the tween has reached its end.
    internal bool Advance(float deltaTime)
    {
        passed += deltaTime;
        float ratio;
        if (time <= 0f)
        {
            ratio = 1f;
        }
        else if (loopPingPong)
        {
            float phase = (passed / time) % 2f;
            ratio = phase <= 1f ? phase : 2f - phase;
        }
        else
        {
            ratio = Mathf.Min(1f, passed / time);
        }

        setter(from + (to - from) * ratio);
        return !loopPingPong && ratio >= 1f;
    }
}

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        CanvasGroup canvasGroup = gameObject.GetComponent<CanvasGroup>();
        if (canvasGroup != null)
        {
            return Add(gameObject, canvasGroup.alpha, to, time, v => canvasGroup.alpha = v.x);
        }

        Graphic[] graphics = gameObject.GetComponentsInChildren<Graphic>();
        float start = graphics.Length > 0 ? graphics[0].color.a : 1f;
        return Add(gameObject, start, to, time, v =>
        {
            foreach (Graphic graphic in graphics)
            {
                if (graphic != null)
                {
                    Color color = graphic.color;
                    color.a = v.x;
                    graphic.color = color;
                }
            }
        });
    }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        return Add(canvasGroup.gameObject, canvasGroup.alpha, to, time, v => canvasGroup.alpha = v.x);
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        return Add(gameObject, transform.position, to, time, v => transform.position = v);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        Transform transform = gameObject.transform;
        return Add(gameObject, transform.localPosition.x, to, time, v =>
        {
            Vector3 localPosition = transform.localPosition;
            localPosition.x = v.x;
            transform.localPosition = localPosition;
        });
    }

    // Turns the object by `add` degrees around `axis`, relative to its rotation when the tween starts.
    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Transform transform = gameObject.transform;
        float applied = 0f;
        return Add(gameObject, 0f, add, time, v =>
        {
            transform.Rotate(axis, v.x - applied);
            applied = v.x;
        });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        return Add(gameObject, transform.localScale, to, time, v => transform.localScale = v);
    }

    public static LTDescr scaleY(GameObject gameObject, float to, float time)
    {
        Transform transform = gameObject.transform;
        return Add(gameObject, transform.localScale.y, to, time, v =>
        {
            Vector3 localScale = transform.localScale;
            localScale.y = v.x;
            transform.localScale = localScale;
        });
    }

    public static void cancel(GameObject gameObject)
    {
        cancel(gameObject, false);
    }

    public static void cancel(GameObject gameObject, bool callOnComplete)
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.gameObject == gameObject && !tween.finished)
            {
                tween.finished = true;
                tweens.Remove(tween);
                if (callOnComplete)
                {
                    tween.onComplete?.Invoke();
                }
            }
        }
    }

    private static LTDescr Add(GameObject gameObject, float from, float to, float time, Action<Vector3> setter)
    {
        return Add(gameObject, new Vector3(from, from, from), new Vector3(to, to, to), time, setter);
    }

    private static LTDescr Add(GameObject gameObject, Vector3 from, Vector3 to, float time, Action<Vector3> setter)
    {
        LTDescr tween = new LTDescr
        {
            gameObject = gameObject,
            from = from,
            to = to,
            time = time,
            setter = setter
        };
        tweens.Add(tween);

        // Engine.Reset may drop the subscription: subscribe again, never twice.
        Engine.Tick -= Advance;
        Engine.Tick += Advance;
        return tween;
    }

    private static void Advance(float deltaTime)
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.finished)
            {
                continue;
            }

            if (tween.gameObject == null)
            {
                tween.finished = true;
                tweens.Remove(tween);
                continue;
            }

            if (tween.Advance(deltaTime))
            {
                tween.finished = true;
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }
}
