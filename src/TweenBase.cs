/*
 * Shared engine for all tweens. Subclasses set the duration, loop mode, callback and curve name,
 * call Go, and implement UpdateProgress. On each step the base advances elapsed time, clamps it to
 * the range 0 to TweenTime, maps it through the cached curve asset and passes the eased value to
 * UpdateProgress. Time advances in FixedUpdate, or in Update with unscaled time when
 * ignoreTimeScale is set. At either end the loop mode decides to finish, restart or reverse.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void TweenCallbackDelegate();

public abstract class BaseTween : MonoBehaviour {
    /// <summary>
    /// Shared by every tween and keyed by full asset name, so each curve asset is loaded from
    /// Resources at most once. A failed load caches null as well.
    /// </summary>
    private static Dictionary<string, TweenAnimationCuveData> TweenAnimDataDic = new Dictionary<string, TweenAnimationCuveData>();
    protected bool IsAdd=true;
    private TweenAnimationCuveData mTweenData;
    protected float TweenTime;
    protected TweenLoopType mLoopType;
    protected TweenCallbackDelegate FinishCallBack;

    private float FixedTime;
    protected bool IsRun = false;
    protected float ProgressValue = 0;
    protected bool ignoreTimeScale = false;

    protected void InitTweenType(string animationDataName)
    {
        // Example: type "Line" loads Resources path TweenAnimationData/TweenAnimationData_Line.
        string DataName = "TweenAnimationData_" + animationDataName;
        
        // Skips the lookup when this component already holds the requested curve.
        if (mTweenData != null && mTweenData.name == DataName)
            return;
        if (!TweenAnimDataDic.TryGetValue(DataName, out mTweenData))
        {
            var obj = Resources.Load("TweenAnimationData/" + DataName);
            mTweenData = obj as TweenAnimationCuveData;
            TweenAnimDataDic[DataName] = mTweenData;
        }
    }

    public static bool IsPlaying(GameObject go)
    {
        // GetComponent returns the first BaseTween subclass found, so with several tween types on
        // one object only that one is checked.
        var tween = go.GetComponent<BaseTween>();

        return tween != null && tween.IsRun;
    }

    protected void Go()
    {
        // Resets elapsed time and direction, so a reused component always starts from the
        // beginning going forward. Enabling the component lets FixedUpdate and Update run.
        IsRun = true;
        IsAdd = true;
        enabled = true;
        ProgressValue = 0;
    }
    /// <summary>
    ///  直接跳到终点
    /// </summary>
    protected void JumpToEnd()
    {
        // Applies the raw end value 1 directly, bypassing the curve, then stops the tween and
        // fires the callback.
        UpdateProgress(1);
        CallBackFinish();
    }

    protected void Stop()
    {
        // Does not invoke or clear the finish callback. A stored callback stays until the next Do
        // replaces it.
        IsRun = false;
        enabled = false;
        ProgressValue = 0;
    }

    void FixedUpdate()
    {
        // For a running tween only one of FixedUpdate and Update advances it, chosen by
        // ignoreTimeScale.
        if (!IsRun || ignoreTimeScale) return;
        float deltaTime = Time.fixedDeltaTime;
        // IsAdd is false only after a PingPong reversal, when time runs backward.
        if (IsAdd) { ProgressValue += deltaTime; }
        else { ProgressValue -= deltaTime; }
        int LoopType = (int)mLoopType;
        ProgressValue = ProgressValue > 0 ? ProgressValue : 0;
        // Elapsed time is clamped to between 0 and TweenTime. With TweenTime 0, 0/0 gives NaN and
        // is treated as the end.
        ProgressValue = ProgressValue > TweenTime ? TweenTime : ProgressValue;
        float timeProgress = ProgressValue / TweenTime;
        timeProgress = float.IsNaN(timeProgress) ? 1 : timeProgress;
        // Example: TweenTime 2 with fixedDeltaTime 0.02 gives 100 steps. After 50 steps elapsed
        // time is 1 and timeProgress is 0.5, which the curve maps to the eased progress.
        float progress = mTweenData.GetValueByProgress(timeProgress);
        UpdateProgress(progress);

        // At the end, Once finishes the tween. Loop restarts from 0 on the next step. PingPong
        // reverses direction after this step has shown the end value.
        if (ProgressValue >= TweenTime)
        {
            switch (LoopType)
            {
                case (int)TweenLoopType.Once: //只执行一次
                    ProgressValue = 0;
                    CallBackFinish();
                    break;
                case (int)TweenLoopType.Loop://循环模式
                    ProgressValue = 0;
                    break;
                case (int)TweenLoopType.PingPong://往复模式
                    IsAdd = !IsAdd;
                    break;
            }

        }
        else if (ProgressValue <= 0)
        {
            switch (LoopType)
            {
                case (int)TweenLoopType.Once: //只执行一次
                    ProgressValue = 0;
                    CallBackFinish();
                    break;
                case (int)TweenLoopType.Loop://循环模式
                    ProgressValue = 1;
                    break;
                case (int)TweenLoopType.PingPong://往复模式
                    IsAdd = !IsAdd;
                    break;
            }

        }
    }
    
    void Update()
    {
        if (!IsRun || !ignoreTimeScale) return;

        // Unscaled time keeps the tween moving while Time.timeScale is 0, advancing once per
        // rendered frame instead of per physics step.
        float deltaTime = Time.unscaledDeltaTime;
        if (IsAdd) { ProgressValue += deltaTime; }
        else { ProgressValue -= deltaTime; }
        int LoopType = (int)mLoopType;
        ProgressValue = ProgressValue > 0 ? ProgressValue : 0;
        ProgressValue = ProgressValue > TweenTime ? TweenTime : ProgressValue;
        float timeProgress = ProgressValue / TweenTime;
        timeProgress = float.IsNaN(timeProgress) ? 1 : timeProgress;
        float progress = mTweenData.GetValueByProgress(timeProgress);
        UpdateProgress(progress);

        if (ProgressValue >= TweenTime)
        {
            switch (LoopType)
            {
                case (int)TweenLoopType.Once: //只执行一次
                    ProgressValue = 0;
                    CallBackFinish();
                    break;
                case (int)TweenLoopType.Loop://循环模式
                    ProgressValue = 0;
                    break;
                case (int)TweenLoopType.PingPong://往复模式
                    IsAdd = !IsAdd;
                    break;
            }

        }
        else if (ProgressValue <= 0)
        {
            switch (LoopType)
            {
                case (int)TweenLoopType.Once: //只执行一次
                    ProgressValue = 0;
                    CallBackFinish();
                    break;
                case (int)TweenLoopType.Loop://循环模式
                    ProgressValue = 1;
                    break;
                case (int)TweenLoopType.PingPong://往复模式
                    IsAdd = !IsAdd;
                    break;
            }
        }
    }

    protected abstract void UpdateProgress(float progress);
    
    protected void CallBackFinish()
    {
        // Stop runs first so the callback can start a new tween on this same component. The field
        // is cleared before invoking, so a callback stored by that new tween is not wiped.
        Stop();
        if (FinishCallBack != null)
        {
            var callBack = FinishCallBack;
            FinishCallBack = null;
            callBack();
        }
    }
    private void OnDisable()
    {
        // Disabling the component from outside stops the tween, so re-enabling it does not resume;
        // only Go restarts it.
        Stop();
    }
    
}
