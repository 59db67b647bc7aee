/*
 * Lazy singleton that starts Umeng Analytics on first use and passes player level, level start,
 * finish and failure, and custom event IDs through to it.
 */
using UnityEngine;
using Umeng;

public class StatisticalEvents
{
    private static StatisticalEvents M_Instance;
    public static StatisticalEvents GetInstance()
    {
        if (M_Instance == null)
        {
            M_Instance = new StatisticalEvents();
            // Init runs only once, when the instance is first created, so the SDK is started
            // before any event is sent.
            M_Instance.Init();
        }
            
        return M_Instance;
    }

    void Init()
    {
        // Umeng 友盟
        Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY","umeng");
        // SDK logging is on only in debug builds.
        Analytics.SetLogEnabled(Debug.isDebugBuild);
    }
    /// <summary>
    /// 设置用户等级
    /// </summary>
    /// <param name="level"></param>
    public void SetUserLevel(int level)
    {
        GA.SetUserLevel(level);

    }

    /// <summary>
    /// 开始关卡
    /// </summary>
    /// <param name="level"></param>
    public void StartLevel(string level)
    {
        GA.StartLevel(level);
    }
    /// <summary>
    /// 完成关卡
    /// </summary>
    /// <param name="level"></param>
    public void FinishLevel(string level)
    {
        GA.FinishLevel(level);
    }
    /// <summary>
    /// 关卡失败
    /// </summary>
    /// <param name="level"></param>
    public void FailLevel(string level)
    {
         GA.FailLevel(level);
        
    }

    /// <summary>
    /// 统计事件
    /// </summary>
    /// <param name="eventStr">事件ID</param>
    public void EventCall(string eventStr)
    {
        // Logs the event ID locally as well as sending it to the analytics service.
        Debug.Log(eventStr);
        Analytics.Event(eventStr);
    }

}
