/*
 * Keeps one shared object of named timers that FixedUpdate advances by the fixed step converted to
 * milliseconds. Register adds a TimerItem under a unique name and enables the component when the
 * first timer arrives. UnRegister removes a timer and disables the component once none remain,
 * which stops FixedUpdate from running.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameTimer : MonoBehaviour
{
	private static GameTimer m_instance = null;
	private static object m_lockHelper = new object();

	/// <summary>
	/// ///维护一张计时器列表
	/// kdy key为计时器的名称;惟一的
	/// </summary>
	private Dictionary<string, TimerItem> m_dicTimer;
    private List<string> m_listKey;
    private static GameTimer instance;

    /// <summary>
    /// Created on first access, then kept across scene loads; Awake runs inside AddComponent, so
    /// the collections exist before the instance is returned.
    /// </summary>
    public static GameTimer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("GameTimer").AddComponent<GameTimer>();
                DontDestroyOnLoad(instance.gameObject);

            }
            return instance;
        }
        
    }

    private void Awake()
    {
        m_dicTimer = new Dictionary<string, TimerItem>();
        m_listKey = new List<string>();
       
    }
    public bool Contains(string name)
    {
	    if (m_dicTimer.ContainsKey(name))
	    {
		    return true;
	    }

	    return false;
    }
	/// <summary>
	/// 注册指定名称的计时器
	/// </summary>
	/// <param name="name">计时器的名称</param>
	/// <param name="ms">计时器间隔时间，毫秒</param>
	/// <param name="repeatCount">计时器启动之后重复执行次数，0表示无限循环</param>
	/// <param name="param">回调函数参数</param>
	/// <param name="callback">计时器回调函数</param>
    public bool Register(string name, float ms, int repeatCount, TimeCallBack callback ,bool IsInvokeAtFirst  = false,object param =null)
    {
	    if (string.IsNullOrEmpty(name))
	    {
	        return false;
	    }
	    // The optional first call passes count 0 and elapsed 0. It happens even when the name is
	    // already taken and Register returns false.
	    if (IsInvokeAtFirst)
	    {
		    if (callback!=null)
		    {
                callback(param,0,0);
            }
        }
		//not contains then we can add it ,otherwisw we return false
        if (!m_dicTimer.ContainsKey(name))
        {
            m_listKey.Add(name);
            m_dicTimer.Add(name, new TimerItem(name, ms, repeatCount, param, callback));
            // The first timer re-enables the component, since StopTick disabled it when the list
            // emptied.
            if (m_listKey.Count == 1)
            {
                StartTick();
            }
            return true;
        }
        return false;
    }


    //=====================================
    //外部接口：取消计时
    //先移除对应的TimerItem，然后从字典中移除
    //=====================================
    public void UnRegister(string name)
	{
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        //如果计时器字典中包含指定KDY的计时器，则移除
        if (m_dicTimer != null && m_dicTimer.ContainsKey(name))
        {
            m_listKey.Remove(name);
            m_dicTimer.Remove(name);
            if (m_dicTimer.Count == 0)
            {
                StopTick();
            }
        }
    }

    
    public void FixedUpdate()
    {
        //如果计时器列表为空，则不需要继续了
        if (m_listKey == null || m_listKey.Count == 0) { return; }

        //遍历TimerItemList 
        for (int i = m_listKey.Count - 1; i >= 0; --i)
        {
            if (i >= m_listKey.Count)
            {
                break;
            }
            //拿到列表中KDY对应的计时器
            TimerItem itemTimer = null;
            if (m_dicTimer.TryGetValue(m_listKey[i], out itemTimer)){
                //检测计时器是否已经到达计时间隔
                itemTimer.TimeElapse += Time.fixedDeltaTime * 1000;
                // The finish check comes before Handler, so a timer is removed on the step after
                // its last firing. A repeat count of 0 never matches and runs until unregistered.
                if (itemTimer.RepeatCount != 0 && itemTimer.CurrCount == itemTimer.RepeatCount)
                {
                    UnRegister(itemTimer.Name);
                    continue;
                }
                itemTimer.Handler();
            }
        }
    }

    /// <summary>
    /// //开启计时器
    /// </summary>
    private void StartTick()
    {
        //如果用FixedUpdate执行就得把enabled设置为true；游戏对象会执行其自带的Update方法
        this.enabled = true;
    }

    private void StopTick()
    {
        this.enabled = false;
    }


    /// <summary>
    /// 找到相对应的计时器
    /// </summary>
    /// <param name="key">list的key值</param>
    /// <returns></returns>
    public TimerItem TryGetTimerItem(string key)
    {
	    // Returns null for an unknown key.
	    TimerItem timerItem = null;
	    if (m_dicTimer.ContainsKey(key))
	    {
		    timerItem = m_dicTimer[key];
	    }

	    return timerItem;
    }
}
