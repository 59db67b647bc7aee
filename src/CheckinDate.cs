/*
 * Loads the "checkin" CSV rows once into a shared singleton and returns single cells. The row is
 * picked by index and the column by HorizontalDate: date is 0, type is 1 and value is 2.
 */
using System;
using System.Collections.Generic;
using CSVDemo;
using UnityEngine;

public class CheckinDate
{
    /// <summary>
    /// 横列数据
    /// </summary>
    public enum HorizontalDate
    {
        date, type, value
    }

    private List<String[]> CheckList;
    protected static CheckinDate Instan_ = null;
    /// <summary>
    /// Init runs only on the first call. Later calls return the same instance with its rows already
    /// loaded.
    /// </summary>
    public static CheckinDate Getinstan()
    {
        if (Instan_ == null)
        {
            Instan_ = new CheckinDate();
            Instan_.Init();
        }
        return Instan_;
    }
    private void Init()
    {
        CheckList = SaveRead.ReadCSV("checkin");
    }
    private string[] GetValueOfDate(int num)
    {
        return CheckList[num];
    }
    /// <summary>
    /// An out-of-range row index throws from the list indexer.
    /// </summary>
    public string GetValueOfDate(int num,HorizontalDate hor)
    {
        return GetValueOfDate(num)[(int)hor];
    }
}
