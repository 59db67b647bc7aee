/*
 * Moves a transform between two points, in local or world space, by scaling the stored from-to
 * vector with the curve progress. The Begin overloads fill in defaults for start point, curve,
 * loop mode and space, then the full overload reuses or adds the component and calls Do. Do
 * records the settings, snaps the object to the start and starts BaseTween. QuickPlayAllAnim jumps
 * an enabled tween to its end and fires its callback.
 */
using UnityEngine;

public class TweenPosition : BaseTween {
    public Vector3 FromPosition;
    public Vector3 ToPosition;

    private Transform mTran;

    private Vector3 Dir;

    public static void Begin(GameObject go, Vector3 to, float time) {
        // Starts from localPosition with the EasyIn curve and plays once in local space, since
        // isLocalPos defaults to true.
        Begin(go, go.transform.localPosition, to, time, TweenType.EasyIn);
    }

    /// <summary>
    /// Starts from the localPosition when isLocalPos is true, else from the world position.
    /// </summary>
    public static void Begin(GameObject go, Vector3 to, float time, TweenCallbackDelegate finishCallBack, bool isLocalPos) {
        Begin(go, isLocalPos ? go.transform.localPosition : go.transform.position, to, time, TweenType.EasyInOut.ToString(), TweenLoopType.Once, finishCallBack, isLocalPos);
    }

    public static void Begin(GameObject go, Vector3 to, float time, string type, TweenCallbackDelegate finishCallBack, bool isLocalPos) {
        Begin(go, isLocalPos ? go.transform.localPosition : go.transform.position, to, time, type, TweenLoopType.Once, finishCallBack, isLocalPos);
    }

    public static void Begin(GameObject go, Vector3 to, float time, TweenCallbackDelegate finishCallBack) {
        // Always uses local space and the Line curve.
        Begin(go, go.transform.localPosition, to, time, TweenType.Line.ToString(), TweenLoopType.Once, finishCallBack, true);
    }

    public static void Begin(GameObject go, Vector3 from, Vector3 to, float time, TweenType type) {
        Begin(go, from, to, time, type.ToString(), TweenLoopType.Once, null);
    }

    public static void Begin(GameObject go, Vector3 from, Vector3 to, float time, string type, TweenLoopType loopType, TweenCallbackDelegate finishCallBack, bool isLocalPos = true, bool ignoreTimeScale = false) {
        var tweenPosition = go.GetComponent<TweenPosition>();

        if (tweenPosition == null) {
            tweenPosition = go.AddComponent<TweenPosition>();
        }

        tweenPosition.Do(from, to, time, type, loopType, finishCallBack, isLocalPos, ignoreTimeScale);
    }

    public static void Stop(GameObject go) {
        if (null == go) {
            return;
        }
        var target = go.GetComponent<TweenPosition>();

        if (target != null) {
            target.Stop();
        }
    }
    //当前动画跳转到终点
    public static void QuickPlayAllAnim(GameObject go) {
        if (null == go) {
            return;
        }
        var target = go.GetComponent<TweenPosition>();

        // Stop disables the component, so checking enabled keeps a stopped tween from being moved
        // to its end.
        if (target != null && target.enabled) {
            target.JumpToEnd();
        }
    }

    /// <summary>
    /// Chooses whether UpdateProgress writes localPosition or position. FromPosition and ToPosition
    /// must be given in that same space.
    /// </summary>
    private bool isLocal = true;
    public void Do(Vector3 from, Vector3 to, float time, string type, TweenLoopType loopType, TweenCallbackDelegate finishCallBack, bool isLocalPos = true, bool ignoreTimeScale = false) {
        this.ignoreTimeScale = ignoreTimeScale;
        isLocal = isLocalPos;
        FromPosition = from;
        ToPosition = to;
        // Example: from (0,0,0) to (4,2,0) gives Dir (4,2,0), and progress 0.25 places the object
        // at (1,0.5,0).
        Dir = ToPosition - FromPosition;
        TweenTime = time;
        mLoopType = loopType;
        FinishCallBack = finishCallBack;

        InitTweenType(type);

        mTran = transform;

        // Places the object at the start before the first tween step.
        UpdateProgress(0);

        Go();
    }

    protected override void UpdateProgress(float progress) {

        if (isLocal) {
            var value = Dir * progress;
            mTran.localPosition = FromPosition + value;
        } else {
            var Value = Dir* progress;
            mTran.position = FromPosition + Value;
        }
    }
}
