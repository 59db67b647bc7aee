/*
 * Asset holding a curve that maps normalized tween time, 0 to 1, to eased progress. BaseTween
 * evaluates it on each step.
 */
using UnityEngine;

public class TweenAnimationCuveData : ScriptableObject
{
    public AnimationCurve mAnimationCurve;
    public float GetValueByProgress(float timeProgress)
    {
        return mAnimationCurve.Evaluate(timeProgress);
    }
}
