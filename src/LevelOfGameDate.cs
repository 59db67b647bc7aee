/*
 * Reads the Level, nonstop and monster CSV tables on the first Getinstan call and answers lookups
 * from the cached rows. Level rows are found by matching column 1 to the level number, endless
 * rows by wave index with a fixed row offset, and monster rows by matching column 0 to the id. The
 * three enums supply the column index used for each cell.
 */
using UnityEngine;
using System.Collections.Generic;
using CSVDemo;

/// <summary>
/// 游戏关卡数据 內容
/// </summary>
public class LevelOfGameDate 
{
    #region 枚举
    /// <summary>
    /// 游戏关卡数据   横轴 表头标题枚举
    /// </summary>
    public enum HorizontalDate
    {
        /// <summary>
        /// Each value is a column index into a Level row, used by ValveOfNum.
        /// </summary>
        ID = 0,
        LevelName =1,
        MapValue =2,
        SucceCoin =3,
        SucceDiamonds =4,
        /// <summary>
        /// Three wave groups of nine columns each follow: columns 5-13, 14-22 and 23-31. Each group
        /// is a count followed by four type/number pairs.
        /// </summary>
        FirstNum =5,
        FirstTypeOne =6,
        FirstTypeOneNum =7,
        FirstTypeTwo =8,
        FirstTypeTwoNum =9,
        FirstTypeThree =10,
        FirstTypeThreeNum =11,
        FirstTypeFour=12,
        FirstTypeOneFour=13,
        SecondNum=14,
        SecondTypeOne=15,
        SecondTypeOneNum=16,
        SecondTypeTwo=17,
        SecondTypeTwoNum=18,
        SecondTypeThree=19,
        SecondTypeThreeNum=20,
        SecondTypeFour=21,
        SecondTypeOneFour=22,
        ThirdNum=23,
        ThirdTypeOne=24,
        ThirdTypeOneNum=25,
        ThirdTypeTwo=26,
        ThirdTypeTwoNum=27,
        ThirdTypeThree=28,
        ThirdTypeThreeNum=29,
        ThirdTypeFour=30,
        ThirdTypeOneFour=31,
        LevelScence =32,
        fixedIncrease =33,
        Increase=34,

    }
    /// <summary>
    /// 无尽数据  第一个是备用，第二个是原始倍数，第三个是增量
    /// </summary>
    public enum EndLessDateNode
    {
        /// <summary>
        /// Column indices into a nonstop row. Column 0 has no name here.
        /// </summary>
        DroppingCoefficientOfDiamond =1,
        CoefficientOfGoldCoinDrop =2,
        GoldCoinMultiple =3,
        NumberOfDrops=4,
        SpecialMonster=5,
        NormalMonster=6,
        MonsterBloodAdd= 7,
        /// <summary>
        /// These aliases share the values 5 and 6 with SpecialMonster and NormalMonster, so they
        /// read the same columns.
        /// </summary>
        ProbabilityAndType = SpecialMonster,//"怪物ID+概率+数量#..." 按概率刷出、有数量上限的怪物
        ProbabilityType = NormalMonster,//"怪物ID#怪物ID#..." 随机刷出的普通怪物
    }

    /// <summary>
    /// 怪物属性  表格
    /// </summary>
    public enum EnemyHorDate
    {
        /// <summary>
        /// Column indices into a monster row, used by the two-argument getValueWithEnemy.
        /// </summary>
        ID = 0,
        Name=1, 
        Health=2,
        Attack=3, 
        SpeedAttack=4,         
        SpeedMove=5,
        AttackDistance =6,
        IsBoss=7,
        ModelName=8,
        AudioBirth=9,
        AudioAttack=10,
        AudioByAttack=11,
        AudioDie=12,
        ShootEffect=13,
        MonsterType=14,
        Bullet=15,
        Scale=16,
        AttackDelayTime=17,
        EffectsOfDeath=18,
        ExplosiveDamage=19,
        SpawnVideo=20,
        AttackVideo=21,
        ByAttackVideo=22,
        DeadVideo=23
    }
    #endregion
    /// <summary>
    /// 总数据
    /// </summary>
    private List<string[]> configXlsDate;
    /// <summary>
    /// 无尽数据
    /// </summary>
    private List<string[]> DateOfEndless;
    /// <summary>
    /// 怪物表
    /// </summary>
    private List<string[]> MonsterDate;
    static protected LevelOfGameDate instance_;

    /// <summary>
    /// The first call loads all three tables, and later calls return the same instance.
    /// </summary>
    static public LevelOfGameDate Getinstan()
    {
        if (instance_ == null)
        {
            instance_ = new LevelOfGameDate();
            instance_.Init();
        }
        return instance_;
    }
    /// <summary>
    /// 取出无尽数据
    /// </summary>
    /// <param name="WaveNum"></param>
    /// <returns></returns>
    public string[] GetValueOfEndless(int WaveNum)
    {
        // Wave numbers are offset by 3, so rows 0-2 are never returned. For example, wave 0 reads
        // row 3 and wave 2 reads row 5.
        return DateOfEndless[WaveNum + 3];
    }

    /// <summary>
    /// 取出无尽数据带枚举参数
    /// </summary>
    /// <param name="Wavenum"></param>
    /// <param name="node"></param>
    /// <returns></returns>
    public string ValueOfEndless(int Wavenum,EndLessDateNode node)
    {
        return GetValueOfEndless(Wavenum)[(int)node];
    }
    /// <summary>
    /// 无尽数据总量
    /// </summary>
    /// <returns></returns>
    public int lenthOfList()
    {
        // Returns the largest valid wave number. With 14 rows, the result is 10, and wave 10 reads
        // row 13, the last row.
        return DateOfEndless.Count -4;
    }


    /// <summary>
    /// 从CSV表里面读取表格数据
    /// </summary>
    private void Init()
    {
        configXlsDate = SaveRead.ReadCSV("Level");
        DateOfEndless = SaveRead.ReadCSV("nonstop");
        MonsterDate = SaveRead.ReadCSV("monster");
    }

    /// <summary>
    /// 根据关卡等级找到对应的横排数据  闯关模式
    /// </summary>
    /// <param name="levelNum">关卡等级</param>
    /// <returns></returns>
    public string[] getValueWithLevel(int levelNum)
    {
        string[] valueOfID =null;
        foreach (string[] stringS in configXlsDate)
        {
            // Matches column 1 (LevelName), not column 0. The result is null if no row matches,
            // and ValveOfNum then throws when it indexes the row.
            if (levelNum + "" == stringS[1])
            {
                valueOfID = stringS;
                break;
            }
        }
        return valueOfID;
    }

    /// <summary>
    /// 获取总的关卡等级
    /// </summary>
    /// <returns></returns>
    public int AllLevelNum_()
    {
        // The row count minus five. For example, 25 rows give 20.
        return configXlsDate.Count-5;
    }

    /// <summary>
    /// 获取某等级的某枚举标示的数据
    /// </summary>
    /// <param name="levelnum"></param>
    /// <param name="horizontalDate"></param>
    /// <returns></returns>
    public string ValveOfNum(int levelnum, HorizontalDate horizontalDate)
    {
        return getValueWithLevel(levelnum)[(int)horizontalDate];
    }

    /// <summary>
    /// 根据怪物属性type整型获取怪物属性
    /// </summary>
    /// <param name="EnemyId">怪物ID</param>
    /// <returns></returns>
    public string[] getValueWithEnemy(string EnemyId)
    {
        string[] valueOfID = null;
        foreach (string[] stringS in MonsterDate)
        {
            // Matches on column 0 and returns the first matching row, or null.
            if (EnemyId == stringS[0])
            {
                valueOfID = stringS;
                break;
            }
        }

        return valueOfID;
    }

    /// <summary>
    /// 怪物根据某属性获取具体数据
    /// </summary>
    /// <param name="EnenyID"></param>
    /// <param name="horizontalDate"></param>
    /// <returns></returns>
    public string getValueWithEnemy(string EnenyID,EnemyHorDate horizontalDate)
    {

        // Returns null when the id is missing, unlike the config and text lookups, which return an
        // empty string.
        string valueOfID = null;
        foreach (string[] stringS in MonsterDate)
        {
            if (EnenyID == stringS[0])
            {
                valueOfID = stringS[(int)horizontalDate];
                break;
            }
        }

        return valueOfID;
    }
}
