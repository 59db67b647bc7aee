/*
 * Holds the diamond shop items read from the Dshop CSV table. getInstance creates the single
 * shared instance on first use and loads it through Init. The two getValue overloads then return
 * an item by list position or the item count.
 */
using System.Collections.Generic;
using UnityEngine;
using CSVDemo;
//钻石商店的每个物品的类
public class DiamondStoreIte
{
    public int Id;
    public int type;
    public string tradeDescription;
    public int amount;
    public int price;
}
public class DiamondStoreread
{
    private static DiamondStoreread instance;
    public List<DiamondStoreIte> DiamondsList;
    public static DiamondStoreread getInstance()
    {
        if (instance == null)
        {
            instance = new DiamondStoreread();
            instance.Init();
        }
        return instance;
    }
    /// <summary>
    /// 从CSV表中读取数据并初始化
    /// </summary>
    private void Init()
    {
        List<string[]> TempList;
        TempList = SaveRead.ReadCSV("Dshop");
        DiamondsList = new List<DiamondStoreIte>();
        int outValue;
        foreach (string[] item in TempList)
        {
            // Rows whose first column is not an integer, such as headers, are skipped; the rest
            // map columns 0 to 4 to id, type, description, amount and price.
            if (int.TryParse(item[0], out outValue) == true)
            {
                DiamondsList.Add(new DiamondStoreIte()
                {
                    Id = int.Parse(item[0]),
                    type = int.Parse(item[1]),
                    tradeDescription = item[2],
                    amount = int.Parse(item[3]),
                    price = int.Parse(item[4])
                }
                    );
            }
        }
    }
    /// <summary>
    /// 获取某行的物品
    /// </summary>
    /// <param name="Index"></param>
    /// <returns></returns>
    public DiamondStoreIte getValue(int Index)
    {
        // Index is a zero-based list position, not the item Id.
        return DiamondsList[Index];
    }
    /// <summary>
    /// 物品数量
    /// </summary>
    /// <returns></returns>
    public int getValue()
    {
        return DiamondsList.Count;
    }
}
