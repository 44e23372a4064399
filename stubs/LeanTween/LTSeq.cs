// Stand-in for LeanTween's LTSeq (LeanTween tweening library): a sequence that delays each appended tween or call until the ones before have run.
using System;

public class LTSeq
{
    float totalDelay;

    // Waits "delay" seconds before what is appended next.
    public LTSeq append(float delay)
    {
        totalDelay += delay;
        return this;
    }

    // Calls "callback" once what was appended before has run.
    public LTSeq append(Action callback)
    {
        return append(LeanTween.delayedCall(0f, callback));
    }

    // Starts "tween" once what was appended before has run.
    public LTSeq append(LTDescr tween)
    {
        tween.delay = totalDelay;
        totalDelay += tween.time;
        return this;
    }
}
