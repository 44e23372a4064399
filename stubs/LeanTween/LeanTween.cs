// Stand-in for LeanTween's LeanTween class (LeanTween tweening library): starts tweens that a hidden runner advances on the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> s_Tweens = new List<LTDescr>();
    static LeanTween s_Runner;
    static int s_NextId;

    // ---- the runner: one hidden object whose Update advances every tween ----

    static void EnsureRunner()
    {
        if (s_Runner != null) return;
        // The old runner went with its objects (Frames.Reset or a destroy): its tweens went with it.
        s_Tweens.Clear();
        var go = new GameObject("~LeanTween");
        go.hideFlags = HideFlags.HideAndDontSave;
        DontDestroyOnLoad(go);
        s_Runner = go.AddComponent<LeanTween>();
    }

    private void Update()
    {
        if (s_Runner != this) return;
        float dt = Time.deltaTime;
        float unscaledDt = Time.unscaledDeltaTime;
        foreach (var tween in s_Tweens.ToArray())
        {
            if (!tween.active) continue;
            bool ended = tween.Update(tween.useEstimatedTime ? unscaledDt : dt);
            if (!ended) continue;
            Remove(tween);
            // A tween whose target was destroyed ends silently.
            if (!tween.TargetLost) tween.CallOnCompletes();
        }
    }

    static void Remove(LTDescr tween)
    {
        tween.active = false;
        s_Tweens.Remove(tween);
    }

    static LTDescr Push(GameObject gameObject, LTDescr.Kind kind, Vector3 to, float time)
    {
        EnsureRunner();
        var tween = new LTDescr
        {
            kind = kind,
            m_Id = ++s_NextId,
            active = true,
            hasTarget = !ReferenceEquals(gameObject, null),
            trans = ReferenceEquals(gameObject, null) ? null : gameObject.transform,
            to = to,
            time = time,
        };
        s_Tweens.Add(tween);
        return tween;
    }

    // ---- colour of a tweened object: its sprite renderers, else its renderers' materials, with its children ----

    internal static Color ColorOf(Transform trans)
    {
        var sprite = trans.GetComponent<SpriteRenderer>();
        if (sprite != null) return sprite.color;
        var renderer = trans.GetComponent<Renderer>();
        if (renderer != null && renderer.material != null) return renderer.material.color;
        return Color.white;
    }

    internal static void SetColor(Transform trans, Color color)
    {
        var sprite = trans.GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            sprite.color = color;
        }
        else
        {
            var renderer = trans.GetComponent<Renderer>();
            if (renderer != null)
                foreach (var material in renderer.materials)
                    if (material != null) material.color = color;
        }
        for (int i = 0; i < trans.childCount; i++) SetColor(trans.GetChild(i), color);
    }

    // ---- movement ----

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) => Push(gameObject, LTDescr.Kind.Move, to, time);

    public static LTDescr move(GameObject gameObject, Vector2 to, float time) =>
        move(gameObject, new Vector3(to.x, to.y, gameObject.transform.position.z), time);

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) => Push(gameObject, LTDescr.Kind.MoveLocal, to, time);

    public static LTDescr moveY(GameObject gameObject, float to, float time) => Push(gameObject, LTDescr.Kind.MoveY, new Vector3(to, 0f, 0f), time);
    public static LTDescr moveLocalX(GameObject gameObject, float to, float time) => Push(gameObject, LTDescr.Kind.MoveLocalX, new Vector3(to, 0f, 0f), time);
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) => Push(gameObject, LTDescr.Kind.MoveLocalY, new Vector3(to, 0f, 0f), time);

    // ---- scale, size, rotation ----

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) => Push(gameObject, LTDescr.Kind.Scale, to, time);

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) => Push(rectTrans.gameObject, LTDescr.Kind.Scale, to, time);

    public static LTDescr size(RectTransform rectTrans, Vector2 to, float time)
    {
        var tween = Push(rectTrans.gameObject, LTDescr.Kind.Size, to, time);
        tween.rectTransform = rectTrans;
        return tween;
    }

    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time) => Push(gameObject, LTDescr.Kind.Rotate, to, time);

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time) => Push(gameObject, LTDescr.Kind.RotateLocal, to, time);

    public static LTDescr rotateZ(GameObject gameObject, float to, float time) => Push(gameObject, LTDescr.Kind.RotateZ, new Vector3(to, 0f, 0f), time);

    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        var tween = Push(gameObject, LTDescr.Kind.RotateAroundLocal, new Vector3(add, 0f, 0f), time);
        tween.axis = axis;
        return tween;
    }

    // ---- colour and alpha ----

    public static LTDescr color(GameObject gameObject, Color to, float time)
    {
        var tween = Push(gameObject, LTDescr.Kind.Color, Vector3.zero, time);
        tween.toColor = to;
        return tween;
    }

    public static LTDescr alpha(RectTransform rectTrans, float to, float time) =>
        Push(rectTrans.gameObject, LTDescr.Kind.GraphicAlpha, new Vector3(to, 0f, 0f), time);

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        var tween = Push(canvasGroup.gameObject, LTDescr.Kind.CanvasGroupAlpha, new Vector3(to, 0f, 0f), time);
        tween.canvasGroup = canvasGroup;
        return tween;
    }

    // ---- values and calls ----

    public static LTDescr value(float from, float to, float time) => value(null, from, to, time);

    public static LTDescr value(GameObject gameObject, float from, float to, float time) =>
        Push(gameObject, LTDescr.Kind.Value, new Vector3(to, 0f, 0f), time).setFrom(from);

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time) =>
        value(gameObject, from, to, time).setOnUpdate(callOnUpdate);

    public static LTDescr delayedCall(float delayTime, Action callback) => delayedCall(null, delayTime, callback);

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback) =>
        Push(gameObject, LTDescr.Kind.DelayedCall, Vector3.zero, delayTime).setOnComplete(callback);

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action<object> callback)
    {
        var tween = Push(gameObject, LTDescr.Kind.DelayedCall, Vector3.zero, delayTime);
        tween.onCompleteObject = callback;
        return tween;
    }

    public static LTSeq sequence() => new LTSeq();

    // ---- control ----

    public static LTDescr[] getTweens() => s_Tweens.ToArray();

    public static bool isTweening(GameObject gameObject)
    {
        if (gameObject == null) return false;
        var trans = gameObject.transform;
        foreach (var tween in s_Tweens)
            if (tween.active && tween.hasTarget && ReferenceEquals(tween.trans, trans)) return true;
        return false;
    }

    public static void cancel(GameObject gameObject)
    {
        if (ReferenceEquals(gameObject, null)) return;
        var trans = gameObject.transform;
        foreach (var tween in s_Tweens.ToArray())
            if (tween.hasTarget && ReferenceEquals(tween.trans, trans)) Remove(tween);
    }

    public static void cancel(int uniqueId)
    {
        foreach (var tween in s_Tweens.ToArray())
            if (tween.id == uniqueId) Remove(tween);
    }

    public static void cancelAll()
    {
        foreach (var tween in s_Tweens.ToArray()) Remove(tween);
    }

    public static void pauseAll()
    {
        // Each tween loses its direction through LTDescr.pause, so nothing paused here can be
        // resumed, unlike in LeanTween.
        foreach (var tween in s_Tweens) tween.pause();
    }
}
