using UnityEngine;
using CSVDemo;
using System.Collections.Generic;

/// <summary>
/// 游戏的设定值表格数据 存取
/// </summary>
public class ConfigXlsDate
{
    #region 第二列枚举
    /// <summary>
    /// 游戏的设定值表格数据    ---第二列 存了ID的枚举
    /// </summary>
    public enum Column
    {
        /// <summary>
        /// 刷新时间
        /// </summary>
        refreshInterval = 50001,
        /// <summary>
        /// Not every ID in the range is named here; gaps such as 50004 and 50005 are simply absent.
        /// </summary>
        playerBloodID = 50002,
        /// <summary>
        /// 两波怪物间时间
        /// </summary>
        EveryMonstInterval = 50003,
        /// <summary>
        /// 初始化枪
        /// </summary>
        initialGunID = 50006,
        /// <summary>
        /// 每波怪物数量单位
        /// </summary>
        BatchInterval = 50007,
        /// <summary>
        /// 出怪地点和玩家人物的最小距离
        /// </summary>
        MinDistance = 50008,
        /// <summary>
        /// 出怪地点和玩家人物的最大距离
        /// </summary>
        MaxDistance = 50009,
        /// <summary>
        /// 怪型提示
        /// </summary>
        MonsterTips = 50010,
        /// <summary>
        /// 超小型爆炸效果
        /// </summary>
        FirstHeadBoom = 50011,
        /// <summary>
        /// 小型爆炸效果
        /// </summary>
        SecondHeadBoom = 50012,
        /// <summary>
        /// 大型爆炸效果
        /// </summary>
        ThredHeadBoom = 50013,
        /// <summary>
        /// 特大型爆炸效果
        /// </summary>
        FoutThdHeadBoom = 50014,
        /// <summary>
        /// 巨大型爆炸效果
        /// </summary>
        FiveHeadBoom = 50015,
        /// <summary>
        /// 爆炸持续伤害
        /// </summary>
        HeadBoomAttackMultiple = 50016,
        /// <summary>
        /// 爆炸持续时间
        /// </summary>
        HeadBoomShowTime = 50017,
        /// <summary>
        /// 多怪型数量
        /// </summary>
        ManyEnemyId=50018,
        /// <summary>
        /// 头顶出现BOSS文本
        /// </summary>
        BossEnemyText=50019,
        /// <summary>
        /// 枪的产币时间间隔
        /// </summary>
        TimeIntervalOfGunRevenue =50020,
        /// <summary>
        /// 收益飘动的持续时间
        /// </summary>
        TheDurationOfEarningsDrift =50021,
        /// <summary>
        /// 离线奖励所需要的时间
        /// </summary>
        OfflineRequiredNeedTime =50022,
        /// <summary>
        /// 第一次获得枪而获得的钻石数量
        /// </summary>
        FirstGetGunGetDiamond =50023,
        /// <summary>
        /// 死亡后，开放无尽模式
        /// </summary>
        EndlessOpenLevel = 50024,
        /// <summary>
        /// 无敌支持
        /// </summary>
        InvincibleSupport = 50025,
        /// <summary>
        /// 无限子弹支持
        /// </summary>
        InfiniteBulletSupport = 50026,
        /// <summary>
        /// 轰炸支持
        /// </summary>
        BombingSupport = 50027,
        /// <summary>
        /// 体力总量
        /// </summary>
        TotalPhysicalStrength =50028,
        /// <summary>
        /// 每1点体力恢复时间
        /// </summary>
        PointPhysicalRecoveryTime=50029,
        /// <summary>
        /// 钻石购买体力后体力直接恢复到上限
        /// </summary>
        DiamondPurchaseRecovery = 50030,
        /// <summary>
        /// 体力不够，钻石购买体力
        /// </summary>
        PhysicalConsumptionDiamondPurchase = 50031,
        /// <summary>
        /// 观看视频获得体力
        /// </summary>
        WatchVideoGetStrength = 50032,
        /// <summary>
        /// 无尽模式解锁海岸地图
        /// </summary>
        EndlessUnlockCoastKillNum = 50033,
        /// <summary>
        /// 无尽模式解锁雪域地图
        /// </summary>
        EndlessUnlockSnowfieldKillNum = 50034,
        /// <summary>
        /// 无尽模式解锁神殿地图
        /// </summary>
        EndlessUnlockRuinsKillNum = 50035,
        /// <summary>
        /// 枪械随机的低等级
        /// </summary>
        MinLevelRandom = 50036,
        /// <summary>
        /// 枪械随机的高等级
        /// </summary>
        MaxLevelRandom = 50037,
        /// <summary>
        /// 常规模式单枪所需要的体力
        /// </summary>
        OrdinaryStrength = 50038,
        /// <summary>
        /// 无尽模式单次体力消耗
        /// </summary>
        EndLessStrengt = 50039,
        /// <summary>
        /// 随机空降的间隔最小时间
        /// </summary>
        MinTimeRandomAirdrop = 50040,
        /// <summary>
        /// 随机空降的间隔最大时间
        /// </summary>
        MaxTimeRandomAirdrop = 50041,
        /// <summary>
        /// 随机空降枪械持续时间
        /// </summary>
        RandomAirdropContinuedTime = 50042,
        /// <summary>
        /// 空降枪械与使用枪械的级差，空降低3级
        /// </summary>
        RandomAirdropGradeDifference = 50043,
        /// <summary>
        /// 无尽模式寻找时间
        /// </summary>
        EndlessJumpTime = 50049,
        /// <summary>
        /// 闯关模式的寻找时间
        /// </summary>
        StartJumpTime = 50050,
        /// <summary>
        /// These two members have no description; their numbers still must match column 0 of the
        /// config table.
        /// </summary>
        BlowUpFloat = 50051,
        BeWithoutAffectFloat = 50052,
        /// <summary>
        /// 初始化金币数量
        /// </summary>
        StartCoin = 50053,
        /// <summary>
        /// 冷却时间
        /// </summary>
        ClosingInterval =50054,
        /// <summary>
        /// 枪冷却时间
        /// </summary>
        GunClosingDuration =50055,
        /// <summary>
        /// 观看视频解锁等级
        /// </summary>
        WatchVideoNeedLevel=50056,
        /// <summary>
        /// 观看视频的奖励
        /// </summary>
        WatchVideoGetReward =50057,
        /// <summary>
        /// 最大离线产币时间
        /// </summary>
        MaxOfflineRevenue =50058,
        /// <summary>
        /// 自爆机器人，人物需要倍数
        /// </summary>
        BomberPlayerFactor =50059,
    }
    #endregion
    /// <summary>
    /// ConfigXlsDate的表处理集合
    /// </summary>
    private List<string[]> configXlsDate;
    static protected ConfigXlsDate instance_;

    /// <summary>
    /// Lazily built on first call; the table is read once and kept for the life of the process.
    /// </summary>
    static public ConfigXlsDate Getinstan()
    {
        if (instance_ == null)
        {
            instance_ = new ConfigXlsDate();
            // Init runs after the field is set, so a read failure leaves a half-built instance
            // that later calls reuse.
            instance_.Init();
        }
        return instance_;
    }

    /// <summary>
    /// 从CSV表里面读取表格数据
    /// </summary>
    private void Init()
    {
        configXlsDate = SaveRead.ReadCSV("config");
    }

    /// <summary>
    /// 表头ID    通过表头枚举ID,获取表里面对应的数据
    /// </summary>
    /// <param name="col">某表格行 </param>
    /// <returns></returns>
    public string ValueOfID(Column col)
    {
        // The enum value doubles as the row key: it is turned into text and matched against column
        // 0, so 50001 matches only a cell reading exactly "50001".
        int id = (int)col;
        // A missing ID gives an empty string rather than null, so callers that parse the result
        // will throw on a missing row.
        string valueOfID = "";
        foreach (string[] row in configXlsDate)
        {
            // Column 0 holds the ID and column 2 the value; every row must have at least three
            // cells or this index throws.
            if (id + "" == row[0])
            {
                valueOfID = row[2];
                // The first matching row wins; a duplicate ID further down is never read.
                break;
            }
        }
        return valueOfID;
    }

    /// <summary>
    /// TOP  获取ID表里面的数据
    /// </summary>
    /// <param name="Id">某表格行 </param>
    /// <returns></returns>
    public string ValueOfID(string Id)
    {
        string valueOfID = "";
        foreach (string[] row in configXlsDate)
        {
            if (Id == row[0])
            {
                valueOfID = row[2];
                break;
            }
        }
        return valueOfID;
    }
}
