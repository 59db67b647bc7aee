/*
 * Per-GameObject timers. SetTimer adds or reuses this component on the object and queues a
 * callback that fires after a delay in milliseconds, a set number of times. Update counts each
 * item down by frame time, removes items whose count reaches zero, and runs the fired callbacks
 * only after its scan. PlayAllWaitTimer runs every queued callback at once in creation order and
 * empties the queue; StopTimer or disabling the object also empties it.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFrameWork;
/// <summary>
/// 计时器：添加在某游戏对象上
/// </summary>
public class TimerBehaviour : MonoBehaviour
{
    public class TimerItem
    {
        private float WaitTime;  //定时器执行间隔
        private float TempTime;  //计算时间
        private TimerDelegate CallBack;  //回调的方法
        public int CreatIndex;  //对应的序号
        public int InvokeCount;  //计数器
        private object Args;   //参数对象

        /// <summary>
        /// TempTime starts at the full wait, so the first call comes one interval after creation.
        /// </summary>
        public TimerItem(float time, TimerDelegate callBack, object args, int invokeCount, int itemIndex)   
        {
            this.WaitTime = time;
            this.TempTime = time;
            this.CallBack = callBack;
            this.CreatIndex = itemIndex;
            this.InvokeCount = invokeCount;
            this.Args = args;
        }

        /// <summary>
        /// With a wait of 0.5s and a count of 2, it fires near 0.5s and 1.0s and asks for removal
        /// on the second firing. A count of 0 goes to -1 and never reaches 0, so it repeats until
        /// cleared.
        /// </summary>
        public void Tick(ref bool isInvoke, ref bool remove)
        {
            TempTime -= Time.deltaTime;
            if (TempTime <= 0)
            {
                TempTime = WaitTime;
                InvokeCount -= 1;
                isInvoke = true;
                remove = (InvokeCount == 0);
            }
            else
            {
                remove = false;
            }
        }

        public void CallBackFun()
        {
            if (CallBack != null)
            {
                CallBack(Args);
            }
        }
    }


    public delegate void TimerDelegate(object args);

    /// <summary>
    /// While true, SetTime runs each new callback at once instead of queueing it.
    /// </summary>
    private bool IsIgoneTimeWait = false;    //目的：IsIgoneTimeWait==TRUE时，SetTimer马上执行

    

    private int TimeIndex = 0;  //记录添加的次数

    public static TimerBehaviour SetTimer(GameObject go, float wait, TimerDelegate callBack, object args = null, int invokeCount = 1)
    {
        if (go != null)
        {
            TimerBehaviour timerBehaviour = go.GetComponent<TimerBehaviour>();
            if (timerBehaviour == null)
            {
                timerBehaviour = go.AddComponent<TimerBehaviour>();
            }
            // The wait is converted from milliseconds to seconds because Tick subtracts
            // Time.deltaTime.
            timerBehaviour.SetTime(wait / 1000, callBack, args, invokeCount);
            return timerBehaviour;
        }
        return null;
    }

    /// <summary>
    /// 停止指定游戏对象，上所添加的Timer组件
    /// </summary>
    /// <param name="go"></param>
    public static void StopTimer(GameObject go)
    {
        TimerBehaviour timerBeh = go.GetComponent<TimerBehaviour>();
        if (timerBeh != null)
        {
            // Only clears the queue; the component stays enabled.
            timerBeh.OnDisable();
        }
    }

    private List<TimerItem> mTimberItemGroup = new List<TimerItem>();
    private List<TimerItem> mActiveItemGroup = new List<TimerItem>();

    /// <summary>
    /// 立即按添加顺序执行所有等待中的回调，并清空定时器组
    /// </summary>
    public static void PlayAllWaitTimer(GameObject go)
    {
        TimerBehaviour timerBeh = go.GetComponent<TimerBehaviour>();
        if (timerBeh != null)
        {
            // The flag makes callbacks that schedule new timers run them at once, instead of
            // adding them to the list being walked.
            timerBeh.IsIgoneTimeWait = true;
            // SetTime inserts the newest item at the front, so sorting by CreatIndex restores the
            // order in which items were added.
            timerBeh.mTimberItemGroup.Sort((left, right) =>
            {
                if (left.CreatIndex < right.CreatIndex)
                {
                    return -1;
                }
                if (left.CreatIndex > right.CreatIndex)
                {
                    return 1;
                }
                return 0;
            });

            for (int i = 0; i < timerBeh.mTimberItemGroup.Count; i++)
            {
                timerBeh.mTimberItemGroup[i].CallBackFun();
            }
            timerBeh.mTimberItemGroup.Clear();
            timerBeh.IsIgoneTimeWait = false;
        }
    }

    private void SetTime(float wait, TimerDelegate callBack, object args, int invokeCount)
    {
        if (IsIgoneTimeWait)  //==True时，SetTimer马上执行
        {
            callBack(args);
            return;
        }
        TimeIndex++;
        // Newest first; Update walks from the back, so older items are ticked first.
        mTimberItemGroup.Insert(0, new TimerItem(wait, callBack, args, invokeCount, TimeIndex));
    }

    /// <summary>
    /// 游戏对象禁用时，清空定时器组
    /// </summary>
    void OnDisable()
    {
        mTimberItemGroup.Clear();
    }

    void Update()
    {
        if (mTimberItemGroup.Count >0)     //如果timer集合里面有东西
        {
            // Walking backwards lets RemoveAt drop the current item without shifting the ones not
            // yet visited.
            for (int i = mTimberItemGroup.Count - 1; i >= 0; i--)
            {
                if (i>= mTimberItemGroup.Count)
                {
                    break;
                }

                TimerItem item = mTimberItemGroup[i];
                bool isInvoke = false;
                bool remove = false;
                item.Tick(ref isInvoke,ref remove);
                if (remove)
                {
                    mTimberItemGroup.RemoveAt(i);
                }
                if (isInvoke)
                {
                    mActiveItemGroup.Add(item);
                }               
            }

            // Callbacks run after the scan, so a callback that adds or clears timers does not
            // disturb the loop.
            for (int i = 0; i < mActiveItemGroup.Count; i++)
            {
                mActiveItemGroup[i].CallBackFun();
            }

            mActiveItemGroup.Clear();
        }

    }


}
