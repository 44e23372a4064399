// Stand-in for LeanTween's LTDescr (LeanTween tweening library): one tween, advanced by LeanTween's runner on the frame loop.
using System;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    internal enum Kind
    {
        Move, MoveLocal, MoveY, MoveLocalX, MoveLocalY,
        Scale, Rotate, RotateLocal, RotateZ, RotateAroundLocal, Size,
        Value, Color, GraphicAlpha, CanvasGroupAlpha, DelayedCall
    }

    internal Kind kind;
    internal int m_Id;
    internal bool active;
    internal bool hasTarget;
    internal bool hasInitialized;
    internal bool fromSet;
    internal Vector3 from;
    internal Vector3 to;
    internal Color fromColor;
    internal Color toColor;
    internal Quaternion origRotation;
    internal Vector3 axis;
    internal RectTransform rectTransform;
    internal CanvasGroup canvasGroup;
    internal Action onComplete;
    internal Action<object> onCompleteObject;
    internal object onCompleteParam;
    internal Action onStart;
    internal Action<float> onUpdateFloat;
    internal AnimationCurve animationCurve;

    public Transform trans;
    public float passed;
    public float delay;
    public float time;
    public float speed = -1f;
    public float direction = 1f;
    public int loopCount;
    public LeanTweenType loopType = LeanTweenType.once;
    public LeanTweenType tweenType = LeanTweenType.linear;
    public bool useEstimatedTime;
    public float ratioPassed;

    /// <summary>
    /// Ids here are a plain running count starting at 1, handed out by LeanTween.Push, unlike
    /// LeanTween, whose id packs the tween's slot together with a reuse counter.
    /// </summary>
    public int id => m_Id;

    // ---- settings ----
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setSpeed(float speed) { this.speed = speed; if (hasInitialized) InitSpeed(); return this; }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { useEstimatedTime = useUnScaledTime; return this; }
    public LTDescr setFrom(float from) { this.from = new Vector3(from, 0f, 0f); fromSet = true; return this; }

    public LTDescr setEase(LeanTweenType easeType)
    {
        tweenType = easeType;
        return this;
    }

    public LTDescr setEase(AnimationCurve easeCurve)
    {
        animationCurve = easeCurve;
        tweenType = LeanTweenType.animationCurve;
        return this;
    }

    public LTDescr setEaseOutQuad() => setEase(LeanTweenType.easeOutQuad);
    public LTDescr setEaseOutCirc() => setEase(LeanTweenType.easeOutCirc);
    public LTDescr setEaseOutExpo() => setEase(LeanTweenType.easeOutExpo);
    public LTDescr setEaseOutElastic() => setEase(LeanTweenType.easeOutElastic);
    public LTDescr setEaseInOutBack() => setEase(LeanTweenType.easeInOutBack);
    public LTDescr setEasePunch() => setEase(LeanTweenType.punch);

    public LTDescr setLoopType(LeanTweenType loopType) { this.loopType = loopType; return this; }
    public LTDescr setLoopCount(int loopCount) { loopType = LeanTweenType.clamp; this.loopCount = loopCount; return this; }

    public LTDescr setLoopPingPong()
    {
        loopType = LeanTweenType.pingPong;
        loopCount = loopCount == 0 ? -1 : loopCount;
        return this;
    }

    // Goes there and back "loops" times (-1: for ever).
    public LTDescr setLoopPingPong(int loops)
    {
        loopType = LeanTweenType.pingPong;
        loopCount = loops < 0 ? -1 : loops * 2;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnStart(Action onStart) { this.onStart = onStart; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { onUpdateFloat = onUpdate; return this; }

    public LTDescr pause()
    {
        // The current direction is dropped, not kept; LeanTween stores it so that resume can
        // restart the tween. This stub has no resume, so a paused tween stays frozen in the list
        // until it is cancelled, while any delay it has left still counts down.
        direction = 0f;
        return this;
    }

    public override string ToString()
    {
        return (trans != null ? "name:" + trans.gameObject.name : "gameObject:null") + " kind:" + kind + " passed:" + passed + " time:" + time
            + " delay:" + delay + " from:" + from + " to:" + to + " ease:" + tweenType + " id:" + id;
    }

    // ---- running ----

    // The tween's target is gone (it had one and it was destroyed).
    internal bool TargetLost => hasTarget && trans == null;

    // One frame: counts down the delay, then moves the value. Returns true when the tween has ended.
    internal bool Update(float dt)
    {
        if (delay <= 0f && direction != 0f)
        {
            if (TargetLost) return true;
            if (!hasInitialized) Init();
            if (TargetLost) return true;

            float dir = direction;
            passed = Mathf.Clamp(passed + dt * dir, 0f, time);
            ratioPassed = time > 0f ? passed / time : (dir > 0f ? 1f : 0f);
            Apply(LeanTweenEasing.Evaluate(tweenType, animationCurve, ratioPassed));

            bool ended = dir > 0f ? passed >= time : passed <= 0f;
            if (ended)
            {
                loopCount--;
                if (loopType == LeanTweenType.pingPong) direction = -dir;
                else passed = float.Epsilon;
                return loopCount == 0 || loopType == LeanTweenType.once;
            }
        }
        else
        {
            delay -= dt;
        }
        return false;
    }

    internal void CallOnCompletes()
    {
        if (onComplete != null) onComplete();
        else if (onCompleteObject != null) onCompleteObject(onCompleteParam);
    }

    void Init()
    {
        hasInitialized = true;
        switch (kind)
        {
            case Kind.Move: SetFrom(trans.position); break;
            case Kind.MoveLocal: SetFrom(trans.localPosition); break;
            case Kind.MoveY: SetFrom(trans.position.y); break;
            case Kind.MoveLocalX: SetFrom(trans.localPosition.x); break;
            case Kind.MoveLocalY: SetFrom(trans.localPosition.y); break;
            case Kind.Scale: SetFrom(trans.localScale); break;
            case Kind.Size: SetFrom((Vector3)rectTransform.sizeDelta); break;
            case Kind.Rotate:
                SetFrom(trans.eulerAngles);
                to = new Vector3(ClosestRot(from.x, to.x), ClosestRot(from.y, to.y), ClosestRot(from.z, to.z));
                break;
            case Kind.RotateLocal:
                SetFrom(trans.localEulerAngles);
                to = new Vector3(ClosestRot(from.x, to.x), ClosestRot(from.y, to.y), ClosestRot(from.z, to.z));
                break;
            case Kind.RotateZ:
                SetFrom(trans.eulerAngles.z);
                to.x = ClosestRot(from.x, to.x);
                break;
            case Kind.RotateAroundLocal:
                origRotation = trans.localRotation;
                SetFrom(0f);
                break;
            case Kind.Color: fromColor = LeanTween.ColorOf(trans); break;
            case Kind.GraphicAlpha:
                {
                    var graphic = trans.GetComponent<Graphic>();
                    SetFrom(graphic != null ? graphic.color.a : 1f);
                    break;
                }
            case Kind.CanvasGroupAlpha: SetFrom(canvasGroup != null ? canvasGroup.alpha : 1f); break;
        }
        if (speed >= 0f) InitSpeed();
        onStart?.Invoke();
    }

    void SetFrom(Vector3 value) { if (!fromSet) from = value; }
    void SetFrom(float value) { if (!fromSet) from = new Vector3(value, 0f, 0f); }

    void InitSpeed()
    {
        if (speed > 0f) time = (to - from).magnitude / speed;
    }

    // The angle equal to "to" (give or take a turn) that is nearest to "from".
    static float ClosestRot(float from, float to)
    {
        float best = to;
        if (Mathf.Abs(to - 360f - from) < Mathf.Abs(best - from)) best = to - 360f;
        if (Mathf.Abs(to + 360f - from) < Mathf.Abs(best - from)) best = to + 360f;
        return best;
    }

    // Puts the value at share "e" of the way from the start to the end on the target.
    void Apply(float e)
    {
        Vector3 v = from + (to - from) * e;
        float x = v.x;
        switch (kind)
        {
            case Kind.Move: trans.position = v; break;
            case Kind.MoveLocal: trans.localPosition = v; break;
            case Kind.MoveY: { var p = trans.position; p.y = x; trans.position = p; break; }
            case Kind.MoveLocalX: { var p = trans.localPosition; p.x = x; trans.localPosition = p; break; }
            case Kind.MoveLocalY: { var p = trans.localPosition; p.y = x; trans.localPosition = p; break; }
            case Kind.Scale: trans.localScale = v; break;
            case Kind.Size: rectTransform.sizeDelta = new Vector2(v.x, v.y); break;
            case Kind.Rotate: trans.eulerAngles = v; break;
            case Kind.RotateLocal: trans.localEulerAngles = v; break;
            case Kind.RotateZ: { var a = trans.eulerAngles; trans.eulerAngles = new Vector3(a.x, a.y, x); break; }
            case Kind.RotateAroundLocal: trans.localRotation = origRotation * Quaternion.AngleAxis(x, axis); break;
            case Kind.Color:
                {
                    var c = new Color(
                        fromColor.r + (toColor.r - fromColor.r) * e,
                        fromColor.g + (toColor.g - fromColor.g) * e,
                        fromColor.b + (toColor.b - fromColor.b) * e,
                        fromColor.a + (toColor.a - fromColor.a) * e);
                    LeanTween.SetColor(trans, c);
                    break;
                }
            case Kind.GraphicAlpha:
                {
                    var graphic = trans.GetComponent<Graphic>();
                    if (graphic != null) { var c = graphic.color; c.a = x; graphic.color = c; }
                    break;
                }
            case Kind.CanvasGroupAlpha: if (canvasGroup != null) canvasGroup.alpha = x; break;
        }
        if (onUpdateFloat != null) onUpdateFloat(kind == Kind.Value ? x : e);
    }
}
