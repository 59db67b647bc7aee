/*
 * Tweens a plain float between two values and reports each value through a caller-supplied
 * callback instead of writing to a component. Begin reuses or adds the component and calls Do. Do
 * stores the range and curve, reports the start value at once and starts BaseTween, which then
 * calls UpdateProgress on each step.
 */
using UnityEngine;

public class TweenFloat : BaseTween {
    public float FromFloat;
    public float ToFloat;
    public delegate void SetFloatCallBackDelegate(float value);
    private SetFloatCallBackDelegate UpdateFloatCallBack;


    private float FloatDis;

    /// <summary>
    /// Uses the Line curve and plays once.
    /// </summary>
    public static void Begin(GameObject go, float from, float to, float time, SetFloatCallBackDelegate updateFloatCallBack, TweenCallbackDelegate finishCallBack = null) {
        Begin(go, from, to, time, TweenType.Line.ToString(), TweenLoopType.Once, updateFloatCallBack, finishCallBack);
    }
	
	public static void Begin(GameObject go, float from, float to, float time, string type, TweenLoopType loopType, SetFloatCallBackDelegate updateFloatCallBack, TweenCallbackDelegate finishCallBack, bool ignoreTimeScale = false) {
        var tweenFloat = go.GetComponent<TweenFloat>();

        if (tweenFloat == null) {
            tweenFloat = go.AddComponent<TweenFloat>();
        }

        tweenFloat.Do(from, to, time, type, loopType, updateFloatCallBack, finishCallBack, ignoreTimeScale);
    }

    public static void Stop(GameObject go) {
        // go must be non-null, since GetComponent is called on it directly.
        var target = go.GetComponent<TweenFloat>();

        if (target != null) {
            target.Stop();
        }
    }

    public void Do(float from, float to, float time, string type, TweenLoopType loopType, SetFloatCallBackDelegate updateFloatCallBack, TweenCallbackDelegate finishCallBack,bool ignoreTimeScale=false) {
        this.ignoreTimeScale = ignoreTimeScale;
        FromFloat = from;
        ToFloat = to;
        FloatDis = to - from;

        TweenTime = time;
        mLoopType = loopType;
        UpdateFloatCallBack = updateFloatCallBack;
        FinishCallBack = finishCallBack;

        InitTweenType(type);

        // Reports the from value before the first step so the caller sees the start value
        // immediately.
        UpdateProgress(0);

        Go();
    }

    protected override void UpdateProgress(float progress) {
        // Example: from 10 to 20 with a curve value of 0.3 reports 13. Curves that leave the range
        // 0 to 1 give values outside the from-to range.
        var value = FromFloat + FloatDis * progress;
        if (UpdateFloatCallBack != null) {
            UpdateFloatCallBack(value);
        }
    }
}
