// Stand-in for LeanTween's LeanTweenExt extension methods (LeanTween tweening library): shortcuts to the LeanTween calls on a GameObject or Transform.
using System;
using UnityEngine;

public static class LeanTweenExt
{
    public static GameObject LeanCancel(this GameObject gameObject)
    {
        LeanTween.cancel(gameObject);
        return gameObject;
    }

    public static LTDescr LeanDelayedCall(this GameObject gameObject, float delayTime, Action callback) =>
        LeanTween.delayedCall(gameObject, delayTime, callback);

    public static LTDescr LeanColor(this GameObject gameObject, Color to, float time) => LeanTween.color(gameObject, to, time);

    public static LTDescr LeanScale(this GameObject gameObject, Vector3 to, float time) => LeanTween.scale(gameObject, to, time);

    public static LTDescr LeanMove(this Transform transform, Vector3 to, float time) => LeanTween.move(transform.gameObject, to, time);

    public static LTDescr LeanMoveLocal(this Transform transform, Vector3 to, float time) => LeanTween.moveLocal(transform.gameObject, to, time);

    public static LTDescr LeanMoveLocalX(this Transform transform, float to, float time) => LeanTween.moveLocalX(transform.gameObject, to, time);

    public static LTDescr LeanMoveLocalY(this Transform transform, float to, float time) => LeanTween.moveLocalY(transform.gameObject, to, time);

    public static LTDescr LeanScale(this Transform transform, Vector3 to, float time) => LeanTween.scale(transform.gameObject, to, time);
}
