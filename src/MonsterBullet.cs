/*
 * Moves an enemy projectile along an arc and reports the hit. Go stores the start, target,
 * duration and callback. Update then places the projectile on the straight line at elapsed time
 * divided by duration, raises it by offSetY times the loaded curve's value, and calls the callback
 * once progress reaches 1.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class MonsterBullet : MonoBehaviour
{
    private Action hitTargetCallBack;
    private Vector3 fromPos;
    private Vector3 hitTarget;
    private bool isGo = false;//是否执行
    private float tempTime;//取第一个时间
    private float progressRate;//速度
    private float moveTime;//移动时间
    private float offSetY = 2f;//最大抛物线偏移高度 
    private TweenAnimationCuveData mTweenAnimationCuveData;
    void Awake()
    {

        mTweenAnimationCuveData = Resources.Load<TweenAnimationCuveData>("TweenAnimationData/TweenAnimationData_Bullet");
    }
    /// <summary>
    /// 激活
    /// </summary>
    /// <param name="active"></param>
    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
    /// <summary>
    /// 怪物子弹移动
    /// </summary>
    /// <param name="from">起始点</param>
    /// <param name="target">目标</param>
    /// <param name="time">时间</param>
    /// <param name="finishCallBack">击中目标回调</param>
    public void Go(Vector3 from, Vector3 target, float time, Action finishCallBack)
    {
        isGo = true;
        fromPos = from;
        hitTarget = target;
        moveTime = time;
        hitTargetCallBack = finishCallBack;
        tempTime = 0f;
    }

    void Update()
    {
        if (!isGo)
        {
            return;
        }

        // Time is added after the projectile is placed, so the first frame sits at from. With
        // moveTime 1 and 0.25 s frames, progress goes 0, 0.25, 0.5, 0.75, 1, and the callback runs
        // on the fifth frame.
        float progress = (tempTime / moveTime);
        Vector3 pos = Vector3.Lerp(fromPos, hitTarget, progress);
        float addYOffset = offSetY * mTweenAnimationCuveData.GetValueByProgress(progress);//y值偏移
        pos.y += addYOffset;
        transform.position = pos;
        tempTime += Time.deltaTime;

        if (progress>=1)
        {
            isGo = false;
            // The callback is cleared before it runs, so a Go called from inside it keeps its new
            // callback. finishCallBack must not be null.
            Action action = hitTargetCallBack;
            hitTargetCallBack = null;
            action.Invoke();
        }
    }
}
