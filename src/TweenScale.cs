/*
 * Scales a transform's localScale between two vectors in proportion to the curve progress. The
 * Begin overloads default the start to the current localScale, the curve to Line and the loop to
 * Once. The full overload reuses or adds the component and calls Do, which stores the range, sets
 * the start scale and starts BaseTween.
 */
using UnityEngine;

public class TweenScale : BaseTween {
    public Vector3 FromScale;
    public Vector3 ToScale;

    private Transform mTran;

    public static void Begin(GameObject go, Vector3 to, float time) {
        Begin(go, go.transform.localScale, to, time, TweenType.Line.ToString());
    }

    public static void Begin(GameObject go, Vector3 from, Vector3 to, float time, string type) {
        Begin(go, from, to, time, type, TweenLoopType.Once, null);
    }

    public static void Begin(GameObject go, Vector3 from, Vector3 to, float time, string type, TweenLoopType loopType = TweenLoopType.Once, TweenCallbackDelegate finishCallBack = null, bool ignoreTimeScale = false) {
        var tweenScale = go.GetComponent<TweenScale>();

        if (tweenScale == null) {
            tweenScale = go.AddComponent<TweenScale>();
        }

        tweenScale.Do(from, to, time, type, loopType, finishCallBack, ignoreTimeScale);
    }

    public static void Stop(GameObject go) {
        if (null == go) {
            return;
        }
        var target = go.GetComponent<TweenScale>();

        if (target != null) {
            target.Stop();
        }
    }

    /// <summary>
    /// Only an enabled, running tween is jumped to its end scale and finished.
    /// </summary>
    public static void QuickPlayAllAnim(GameObject go) {
        if (null == go) {
            return;
        }
        var target = go.GetComponent<TweenScale>();

        if (target != null && target.enabled) {
            target.JumpToEnd();
        }
    }

    public void Do(Vector3 from, Vector3 to, float time, string type, TweenLoopType loopType, TweenCallbackDelegate finishCallBack, bool ignoreTimeScale = false) {
        this.ignoreTimeScale = ignoreTimeScale;
        FromScale = from;
        ToScale = to;

        TweenTime = time;
        mLoopType = loopType;
        FinishCallBack = finishCallBack;

        InitTweenType(type);

        mTran = transform;
        // The object shows the start scale before the first tween step.
        mTran.localScale = FromScale;

        UpdateProgress(0);
        Go();
    }


    protected override void UpdateProgress(float progress) {
        // Recomputed every step, so inspector edits to FromScale or ToScale apply while running.
        // Example: from (1,1,1) to (2,2,2) at progress 0.5 gives (1.5,1.5,1.5).
        var offset = ToScale - FromScale;
        var Value = offset * progress;
        mTran.localScale = FromScale + Value;
    }
}
