/*
 * Rotates a transform's local rotation between two Euler-angle orientations by spherical
 * interpolation of the curve progress. The Begin overloads default the start to the current local
 * rotation, the curve to Line and the loop to Once. The full overload reuses or adds the component
 * and calls Do, which converts the angles to quaternions, applies the start rotation and starts
 * BaseTween.
 */
using UnityEngine;

public class TweenRotation : BaseTween {
    public Quaternion FromRotator;
    public Quaternion ToRotator;

    private Transform mTran;

    public static void Begin(GameObject go, Vector3 to, float time) {
        // Starts from the current local rotation, read back as Euler angles.
        Begin(go, go.transform.localRotation.eulerAngles, to, time, TweenType.Line.ToString());
    }

    public static void Begin(GameObject go, Vector3 to, float time, TweenCallbackDelegate finishCallBack) {
        Begin(go, go.transform.localRotation.eulerAngles, to, time, TweenType.Line.ToString(), TweenLoopType.Once, finishCallBack);
    }

    public static void Begin(GameObject go, Vector3 to, float time, string type, TweenCallbackDelegate finishCallBack) {
        Begin(go, go.transform.localRotation.eulerAngles, to, time, type, TweenLoopType.Once, finishCallBack);
    }

    public static void Begin(GameObject go, Vector3 from, Vector3 to, float time, string type) {
        Begin(go, from, to, time, type, TweenLoopType.Once, null);
    }

    public static void Begin(GameObject go, Vector3 from, Vector3 to, float time, string type, TweenLoopType loopType, TweenCallbackDelegate finishCallBack,bool ignoreTimeScale=false) {
        var tweenRotation = go.GetComponent<TweenRotation>();

        if (tweenRotation == null) {
            tweenRotation = go.AddComponent<TweenRotation>();
        }

        tweenRotation.Do(from, to, time, type, loopType, finishCallBack,ignoreTimeScale);
    }

    public static void Stop(GameObject go) {
        if (null == go) {
            return;
        }
        var target = go.GetComponent<TweenRotation>();

        if (target != null) {
            target.Stop();
        }
    }

    public static void QuickPlayAllAnim(GameObject go) {
        if (null == go) {
            return;
        }
        var target = go.GetComponent<TweenRotation>();

        // Only an enabled, running tween is jumped to its end rotation and finished.
        if (target != null && target.enabled) {
            target.JumpToEnd();
        }
    }

    public void Do(Vector3 from, Vector3 to, float time, string type, TweenLoopType loopType, TweenCallbackDelegate finishCallBack,bool ignoreTimeScale=false) {
        this.ignoreTimeScale = ignoreTimeScale;
        // Converting to quaternions makes Slerp take the shorter arc. Turning from 0 to 350
        // degrees about Y goes 10 degrees backward, and 0 to 360 does not rotate at all.
        FromRotator = Quaternion.Euler(from);
        ToRotator = Quaternion.Euler(to);

        TweenTime = time;
        mLoopType = loopType;
        FinishCallBack = finishCallBack;

        InitTweenType(type);

        mTran = transform;

        // Applies the start rotation before the first step.
        UpdateProgress(0);

        Go();
    }

    protected override void UpdateProgress(float progress) {

        // Quaternion.Slerp clamps progress to 0..1, so curve overshoot stops at the end rotations.
        var value = Quaternion.Slerp(FromRotator, ToRotator, progress);
        mTran.localRotation = value;
    }
}
