/*
 * Moves a GameObject in world space from a fixed point toward another Transform, re-reading the
 * target's position each step so it follows a moving target. The Begin overloads default the start
 * to the current world position, using EasyIn or EasyInOut. The full overload reuses or adds the
 * component and calls Do, which stores the settings, applies the start point and starts BaseTween.
 * This class never sets ignoreTimeScale, so the tween advances in FixedUpdate.
 */
using UnityEngine;

public class TweenTransformPosition : BaseTween {
    public Vector3 FromPosition;
    public Transform ToTransform;

    private Transform mTran;

    public static void Begin(GameObject go, Transform to, float time) {
        // Uses the EasyIn curve, plays once and has no callback.
        Begin(go, go.transform.position, to, time, TweenType.EasyIn);
    }

    public static void Begin(GameObject go, Transform to, float time, TweenCallbackDelegate finishCallBack) {
        // Uses the EasyInOut curve and plays once.
        Begin(go, go.transform.position, to, time, TweenType.EasyInOut.ToString(), TweenLoopType.Once, finishCallBack);
    }

    public static void Begin(GameObject go, Transform to, float time, string type, TweenCallbackDelegate finishCallBack) {
        Begin(go, go.transform.position, to, time, type, TweenLoopType.Once, finishCallBack);
    }

    public static void Begin(GameObject go, Vector3 from, Transform to, float time, TweenType type) {
        Begin(go, from, to, time, type.ToString(), TweenLoopType.Once, null);
    }

    public static void Begin(GameObject go, Vector3 from, Transform to, float time, string type, TweenLoopType loopType, TweenCallbackDelegate finishCallBack) {
        var tweenPosition = go.GetComponent<TweenTransformPosition>();

        if (tweenPosition == null) {
            tweenPosition = go.AddComponent<TweenTransformPosition>();
        }

        tweenPosition.Do(from, to, time, type, loopType, finishCallBack);
    }

    public static void Stop(GameObject go) {
        if (null == go) {
            return;
        }
        var target = go.GetComponent<TweenTransformPosition>();

        if (target != null) {
            target.Stop();
        }
    }

    public static void QuickPlayAllAnim(GameObject go) {
        if (null == go) {
            return;
        }
        var target = go.GetComponent<TweenTransformPosition>();

        // Only an enabled, running tween is jumped to the target's current position and finished.
        if (target != null && target.enabled) {
            target.JumpToEnd();
        }
    }
    private bool isLocal = true;
    public void Do(Vector3 from, Transform to, float time, string type, TweenLoopType loopType, TweenCallbackDelegate finishCallBack) {
        FromPosition = from;
        ToTransform = to;
        TweenTime = time;
        mLoopType = loopType;
        FinishCallBack = finishCallBack;
        InitTweenType(type);
        mTran = transform;

        // Places the object at FromPosition before the first step when the target exists.
        UpdateProgress(0);

        Go();
    }


    protected override void UpdateProgress(float progress) {
        if (mTran != null && ToTransform != null) {
            // Vector3.Lerp clamps progress to 0..1. At progress 0.5 the object sits halfway
            // between FromPosition and wherever the target is at that step.
            mTran.position = Vector3.Lerp(FromPosition, ToTransform.position, progress);
        } else {
            // When the target is destroyed, the tween stops and the finish callback runs once.
            CallBackFinish();
        }
    }
}
