/*
 * Loads the text CSV once through the Getinstance singleton and maps a text id in column 0 to the
 * text in column 1.
 */
using CSVDemo;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 表格中的文字内容
/// </summary>
public class TextCsvDate 
{
    /// <summary>
    /// 存储所有数据的集合
    /// </summary>
    private List<string[]> textCsvList;


    /// <summary>
    /// 表格处理
    /// </summary>
    protected static TextCsvDate instance_;
    public static TextCsvDate Getinstance()
    {
        if (instance_ == null)
        {
            instance_ = new TextCsvDate();
            instance_.Init();
        }
        return instance_;
    }

    /// <summary>
    /// 在csv表里面检索数据
    /// </summary>
    private void Init()
    {
        textCsvList = CSVDemo.SaveRead.ReadCSV("text");
    }

    /// <summary>
    /// 获取值   通过文本ID在表格中获取对应的文本内容
    /// </summary>
    /// <param name="IdOfText"></param>
    /// <returns></returns>
    public string TextValue(string IdOfText)
    {
        string ValueText = "";
        foreach (string[] textCsv in textCsvList)
        {
            // The first matching row wins. An unknown id returns an empty string rather than null.
            if (IdOfText == textCsv[0])
            {
                ValueText = textCsv[1];
                break;
            }
        }
        return ValueText;
    }
}
