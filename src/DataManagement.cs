/*
 * Holds the rows of several CSV tables, one list of string arrays per table. GetDateList fills
 * each list by passing the table's name to SaveRead.ReadCSV.
 */
using System.Collections.Generic;
using CSVDemo;
using DG.Tweening;
using GameFrameWork;
using UnityEngine;

/// <summary>
/// 数据管理
/// 读取比较多的数据《csv》
/// </summary>
public class DataManagement : MonoBehaviour {

    public List<string[]> BuffDateList;
	public List<string[]> CoinDateList;
	public List<string[]> GunDateList;
	public List<string[]> LevelDateList;
	public List<string[]> MonsterDateList;
	public List<string[]> ShopDateList;
	public List<string[]> SupportDateList;
	/// <summary>
	/// 获取数据列表
	/// </summary>
	private void GetDateList()
	{
		// Each assignment replaces its list rather than appending to it, so calling the method
		// again reloads every table from scratch.
		BuffDateList = SaveRead.ReadCSV("buff");
		CoinDateList = SaveRead.ReadCSV("coin");
		GunDateList = SaveRead.ReadCSV("gun");
		LevelDateList = SaveRead.ReadCSV("Level");
		MonsterDateList = SaveRead.ReadCSV("monster");
		ShopDateList = SaveRead.ReadCSV("shop");
		SupportDateList = SaveRead.ReadCSV("support");
	}

}
