using CSVDemo;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 奖励任务目标接口   从表中取得数据
/// </summary>
public class RewardTaskDate
{
    /// <summary>
    /// 列标头
    /// </summary>
    public enum Horizontal
    {
        /// <summary>
        /// 奖励任务ID
        /// </summary>
        ID=0,
        /// <summary>
        /// 任务类型
        /// </summary>
        Explain=1,
        /// <summary>
        /// 完成目标值
        /// </summary>
        NeedValue=2
    }
    /// <summary>
    /// 表格管理
    /// </summary>
    protected static RewardTaskDate m_Instance;
    /// <summary>
    /// 所有任务集合
    /// </summary>
    private List<string[]> RewardTaskList;

    /// <summary>
    /// 静态函数，外原方法
    /// </summary>
    /// <returns></returns>
    public static RewardTaskDate GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new RewardTaskDate();
            m_Instance.Init();
        }
        return m_Instance;
    }

    /// <summary>
    /// 初始化函数，读取表格中的任务数据
    /// </summary>
    private void Init()
    {
        RewardTaskList = SaveRead.ReadCSV("money");
    }

    /// <summary>
    /// 返回高价任务的个数
    /// </summary>
    /// <returns></returns>
    public int TaskLength()
    {
        // Row 0 is the header; indices 0..TaskLength()-1 are valid for GetValue.
        return RewardTaskList.Count - 1;
    }

    /// <summary>
    /// 获取某行 和 某列的数据
    /// </summary>
    /// <param name="index"></param>
    /// <param name="horizontal"></param>
    /// <returns></returns>
    public string GetValue(int index,Horizontal horizontal= Horizontal.NeedValue)
    {
        // Logs the row's array type rather than its contents on every lookup.
        Debug.Log(RewardTaskList[(index + 1)]);
        // The index is shifted by one past the header, so task 0 reads row 1.
        return RewardTaskList[index+1][(int)horizontal];
    }
}
