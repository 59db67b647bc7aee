using System.Collections.Generic;
using CSVDemo;
using UnityEngine;

/// <summary>
/// 每日领礼物 数据
/// </summary>
public class DailyGift
{
    /// <summary>
    /// 列头，是第一行，数量在这里
    /// </summary>
    public enum DailyEnum
    {
        ID=0,
        /// <summary>
        /// 出现的最大频率    3表示 100%
        /// </summary>
        Frequency=1,
        /// <summary>
        /// 奖励物品    1金币，2钻石，3体力
        /// </summary>
        RewardType =2,
        /// <summary>
        /// 奖励相乘系数
        /// </summary>
        RewardCoefficient =3,
        /// <summary>
        /// 奖励数量
        /// </summary>
        RewardNum =4,
    }

    /// <summary>
    /// 每日礼物
    /// </summary>
    private List < string[] > DailyList;
    static protected DailyGift M_Instance;
    static public DailyGift GetInstance()
    {
        if (M_Instance == null)
        {
            M_Instance = new DailyGift();
            M_Instance.Init();
        }
        return M_Instance;
    }

    /// <summary>
    /// 加载的时候做的事情
    /// </summary>
    private void Init()
    {
        DailyList = CSVDemo.SaveRead.ReadCSV("Dailygift");
    }
    /// <summary>
    /// 总的长度-1，用于出现随机数的区间
    /// </summary>
    /// <returns></returns>
    public int LenthList()
    {
        // Returns the last valid row index, so a random pick over 0..LenthList() stays in range;
        // an empty table gives -1.
        return DailyList.Count-1;
    }
    /// <summary>
    /// 取出，某行的数据
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private string[] GetValueOfIndex(int index)
    {
       // The index is the raw list position, header row included, with no bounds check.
       return DailyList[index];
    }

    /// <summary>
    /// 取出，某行的，对应列数据
    /// </summary>
    /// <param name="index">行数</param>
    /// <param name="DailyEnumNum">列标头，枚举</param>
    /// <returns></returns>

    public string GetValueOfIndex(int index, DailyEnum DailyEnumNum)
    {
        // The enum value is the column position, so reordering the table columns breaks every
        // lookup.
        return GetValueOfIndex(index)[(int)DailyEnumNum];
    }

}
