/*
 * Fades a GameObject through a CanvasGroup, adding one when none exists, by driving BaseTween
 * across a from-to alpha range. All static Begin overloads funnel into the full overload, which
 * reuses or adds the TweenAlpha component and calls Do. Do stores the range, picks the curve
 * asset, sets the starting alpha and starts the tween; BaseTween then calls UpdateProgress on each
 * step.
 */
using UnityEngine;

public class TweenAlpha : BaseTween
{
    public float FromAlphaValue;
    public float ToAlphaValue;

    private CanvasGroup _mWidght;

    private float _moffset;

    public static void Begin(GameObject go, float toA, float time)
    {
        // The short overloads start from alpha 1, use the Line curve and play once.
        Begin(go, 1, toA, time, TweenType.Line.ToString());  
    }

    public static void Begin(GameObject go, float toA, float time, TweenCallbackDelegate finishCallBack)
    {
        Begin(go, 1, toA, time, TweenType.Line.ToString(), TweenLoopType.Once, finishCallBack);
    }

    public static void Begin(GameObject go, float fromA, float toA, float time, string type)
    {
        Begin(go, fromA, toA, time, type, TweenLoopType.Once, null);
    }

    public static void Begin(GameObject go, float fromA, float toA, float time, TweenType type, TweenCallbackDelegate finishCallBack)
    {
        Begin(go, fromA, toA, time, type.ToString(), TweenLoopType.Once, finishCallBack);
    }

    public static void Begin(GameObject go, float fromA, float toA, float time, string type, TweenLoopType loopType,
        TweenCallbackDelegate finishCallBack,bool ignoreTimeScale=false)
    {
        var tweenAlpha = go.GetComponent<TweenAlpha>();

        if (tweenAlpha == null)
        {
            tweenAlpha = go.AddComponent<TweenAlpha>();
        }

        tweenAlpha.Do(fromA, toA, time, type, loopType, finishCallBack,ignoreTimeScale);
    }
    /// <summary>
    /// Stopping disables the component and resets progress without invoking the finish callback.
    /// </summary>
    public static void Stop(GameObject go)
    {
        if (null == go)
        {
            return;
        }
        var target = go.GetComponent<TweenAlpha>();

        if (target != null)
        {
            target.Stop();
        }
    }
    
    public void Do(float fromA, float toA, float time, string type, TweenLoopType loopType, TweenCallbackDelegate finishCallBack,bool ignoreTimeScale=false)
    {
        this.ignoreTimeScale = ignoreTimeScale;
        FromAlphaValue = fromA;
        ToAlphaValue = toA;
        // Stored once, so UpdateProgress only has to scale it. Example: from 1 to 0.25 gives
        // -0.75, so a curve value of 0.5 yields alpha 0.625.
        _moffset = ToAlphaValue - FromAlphaValue;

        TweenTime = time;
        mLoopType = loopType;
        FinishCallBack = finishCallBack;

        InitTweenType(type);

        _mWidght = gameObject.GetComponent<CanvasGroup>();
        if (_mWidght == null)
        {
            _mWidght= gameObject.AddComponent<CanvasGroup>();
        }
        // Set before Go so the start alpha shows even before the first tween step.
        _mWidght.alpha = fromA;
        Go();
    }

    protected override void UpdateProgress(float progress)
    {
        var Value = _moffset* progress;
        _mWidght.alpha = FromAlphaValue + Value;
    }

}
