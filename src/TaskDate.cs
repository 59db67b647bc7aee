/*
 * Loads the mission and Achievement CSV tables on the first GetInstance call and keeps only rows
 * whose ID column is non-empty. Both lists are read by position, and TaskEnum gives the column.
 * The length methods return the highest valid index, for use as a random range.
 */
using System;
using System.Collections.Generic;
using CSVDemo;
using UnityEngine;

/// <summary>
/// 任务数据的读取 普通任务 和成就任务
/// </summary>
public class TaskDate
{
    /// <summary>
    /// 所有普通任务的集合
    /// </summary>
    private List<string[]> CheckList;
    /// <summary>
    /// 所有成就任务集合
    /// </summary>
    private List<string[]> AchievementList;
    /// <summary>
    /// 表头
    /// </summary>
    public  enum TaskEnum
    {
        /// <summary>
        /// No explicit values, so the columns run from 0 (ID) to 7 (RewardValue).
        /// </summary>
        ID,
        Name,
        Explain,
        Type,
        TargetId,
        NeedValue,
        RewardType,
        RewardValue
    }

    /// <summary>
    /// 表格总集合
    /// </summary>
    protected static TaskDate instance_ ;

    /// <summary>
    /// 对外接口
    /// </summary>
    /// <returns></returns>
    public  static  TaskDate GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new TaskDate();
            instance_.Init();
            
        }
        return instance_;
    }

    /// <summary>
    /// 初始化，读取表格中的数据
    /// </summary>
    private void Init()
    {
        List<string[]> TaskRows = SaveRead.ReadCSV("mission");
        CheckList = new List<string[]>();
        foreach (string[] TaskRow in TaskRows)
        {
            // Rows with an empty ID are dropped. Positions in CheckList count only the rows that
            // are kept.
            if (!string.IsNullOrEmpty(TaskRow[(int)TaskEnum.ID]))
            {
                CheckList.Add(TaskRow);
            }
        }
        // Only the temporary list is cleared. The kept rows are still referenced from CheckList.
        TaskRows.Clear();


        List<string[]> AchievementRows = SaveRead.ReadCSV("Achievement");
        AchievementList = new List<string[]>();

        foreach (string[] AchievementRow in AchievementRows)
        {
            // The same filter as for missions, applied to the achievement table.
            if (!string.IsNullOrEmpty(AchievementRow[(int)TaskEnum.ID]))
            {
                AchievementList.Add(AchievementRow);
            }
        }
        AchievementRows.Clear();

    }

    #region KeyTaskBook

    /// <summary>
    /// 根据传过来的条目特征，选择数据源
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns> 
    private string[] GetValueOfDate(int num)
    {
        // Indexes the filtered list directly, so an index past the end throws.
        return CheckList[num];
    }

    /// <summary>
    /// 调用两个参数的无尽的特征，从某条数据里面找到对应特征的数据
    /// </summary>
    /// <param name="hor"></param>
    /// <returns></returns>
    public string GetValueOfDate(int num, TaskEnum hor)
    {
        return GetValueOfDate(num)[(int)hor];
    }

    /// <summary>
    /// 条目总量-1（用于随机数产生的范围）
    /// </summary>
    /// <returns></returns>
    public int lenthListt()
    {
        // The highest valid index. For example, 8 kept rows give 7.
        return CheckList.Count - 1;
    }
    #endregion

    #region AchievementTask

    /// <summary>
    ///  根据id找到成就表中的某条数据
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    private string[] getListValueAchievement(int num)
    {
        return AchievementList[num];
    }

    /// <summary>
    /// 根据id找到该成就中的某条数据
    /// </summary>
    /// <param name="hor"></param>
    /// <returns></returns>
    public string GetValueAchievement(int num,TaskEnum hor)
    {
        return getListValueAchievement(num)[(int)hor];
    }

    /// <summary>
    /// 成就的数量-1（用于产生随机数的范围）
    /// </summary>
    /// <returns></returns>
    public int AchievementLenth()
    {
        // The highest valid achievement index. For example, 5 kept rows give 4.
        return AchievementList.Count - 1;
    }
    #endregion
}
