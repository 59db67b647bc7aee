//==============================================
//计时器类的简单实现
//==============================================
using UnityEngine;

/// <summary>
/// Timer state driven by GameTimer, which adds elapsed milliseconds through TimeElapse and then
/// calls Handler on each step.
/// </summary>
public class TimerItem 
{
    private string m_name;      //计时器名称
    private int m_repeatCount;  //重复次数
    /// <summary>
    /// Starts at 0 and counts firings; GameTimer compares it with m_repeatCount.
    /// </summary>
    private int m_currCount;    //当前次数
    private float m_timeElapse; //流逝时间
    private float m_interval;   //计时间隔（毫秒）
    private TimeCallBack m_callback; //回调函数
    private object m_param;     //参数

    public TimerItem(string name, float interval, int repeatCount, object param, TimeCallBack callback)
    {
        m_param = param;
        m_name = name;
        m_interval = interval;
        m_repeatCount = repeatCount;
        m_callback = callback;
        m_timeElapse = 0;
    }

    //检测间隔是否已经达到阈值
    public void Handler()
    {
        // On firing, the elapsed time resets to 0 and any surplus is dropped; the callback gets
        // the param, the new count and the elapsed milliseconds. With a 100 ms interval and 30 ms
        // steps, it fires at 120 and reports 120.
        if (m_interval <= m_timeElapse)
        {
            float timeElapse = m_timeElapse;
            m_timeElapse = 0;
            m_currCount++;
            if (m_callback != null)
            {
                m_callback(m_param, m_currCount,timeElapse);
            }
        }
    }

    //获取或设置流逝时间
    public float TimeElapse
    {
        get { return m_timeElapse; }       //返回流逝时间
        set { m_timeElapse = value; }      //设置流逝时间
    }

    //获得当前计数值
    public int CurrCount
    {
        get { return m_currCount; }
    }
    public int RepeatCount
    {
        get { return m_repeatCount; }
    }
    //获得名称
    public string Name
    {
        get { return m_name; }
    }

}
