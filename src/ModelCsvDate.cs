using UnityEngine;
using System.Collections.Generic;
using CSVDemo;

/// <summary>
/// 从表格获取模型名称，然后通过名称获取模型
/// </summary>
public class ModelCsvDate
{
    /// <summary>
    /// 四列数据
    /// </summary>
    public enum TagOfCSV
    {
        Id = 0,
        //模型名称
        Name =1,
        //模型文件
        File =2,
        Roportion =3,
    }

    /// <summary>
    /// 在CSV表里面搜索得到的列表数据
    /// </summary>
    private List<string[]> modelTag;

    /// <summary>
    /// 表格处理
    /// </summary>
    protected static ModelCsvDate instance_;
    public static ModelCsvDate Getinstance()
    {

        if (instance_ == null)
        {
            instance_ = new ModelCsvDate();
            instance_.Init();
        }
        return instance_;

    }

    /// <summary>
    /// 读取表格数据
    /// </summary>
    private void Init()
    {
        modelTag = CSVDemo.SaveRead.ReadCSV("model");
    }

    /// <summary>
    /// 获取  多个的列表数据
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public string[] GetList(string ID)
    {
        string[] LiveList = null;
        foreach (string[] row in modelTag)
        {
            // GetHashCode on an int enum returns its underlying value, so this is column 0.
            if (row [TagOfCSV.Id.GetHashCode()]== ID)
            {
                LiveList = row;
                break;
            }
        }
        // Null when the ID is missing, so ValueGet then throws.
        return LiveList;
    }

    /// <summary>
    /// 根据某列和ID获取值
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="tag"></param>
    /// <returns></returns>
    public string ValueGet(string ID, TagOfCSV tag)
    {
        // Column 1 is the model name and column 2 the file; 3 is not described.
        return GetList(ID)[tag.GetHashCode()];
    }

}
