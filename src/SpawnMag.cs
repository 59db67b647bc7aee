/*
 * Spawns enemy waves from per-level tables. getDateOfLevel must run first to load the level number
 * and health scaling. Each wave method reads up to four enemy type slots with their counts. It
 * builds a DOTween sequence whose looping callback visits one slot per pass and starts a nested
 * looping sequence that spawns that type at a fixed interval. Enemies come from per-type pool
 * objects under this transform or from the asset factory; each gets a Monster component, moves
 * under the Character object and stays in monsterList until destoryGam removes it. StopSpawn and
 * suspend act on the current wave's tweens, and suspend is driven by the suspendStart and
 * suspendEnd messages.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class SpawnMag : MonoBehaviour
{
    private float SpawnTiameJiange;
    /// <summary>
    /// Seconds between two spawns of the same enemy type, read from config in Awake.
    /// </summary>
    private float eachJiange;
    public GameObject CharacterGam;
    private GamePanelMaag gamePanelMag;

    private int levelnumNow;

    /// <summary>
    /// Makes the boss alert fire at most once per wave; each wave method resets it.
    /// </summary>
    private bool IsHaveBoss;
    private string[] ThisWaveNum;
    /// <summary>
    /// Outer sequence of the current wave, which steps through the type slots.
    /// </summary>
    private Tween SpawnType;
    /// <summary>
    /// Inner sequence of the type started most recently; each one is also kept in SpawnEachList.
    /// </summary>
    private Tween SpawnEach;
    /// <summary>
    /// Each wave replaces this with a new list, so stop and pause only reach the latest wave's
    /// tweens.
    /// </summary>
    private List<Tween> SpawnEachList;
    /// <summary>
    /// Live enemies, added on spawn and removed by destoryGam.
    /// </summary>
    private List<Monster> monsterList;
    GameScript GameScript_;
    /// <summary>
    /// 当前游戏关卡 怪物血量
    /// </summary>
	public int BloodAdd;
    /// <summary>
    ///  当前游戏关卡 怪物增幅程度
    /// </summary>
    public float BloodIncrease;
    void Start()
    {

        CharacterGam = GameObject.Find("Character");
        GameScript_ = GameScript.Instance;
        monsterList = new List<Monster>();
        // These listeners pause and resume spawning by changing tween time scales through suspend.
        GameFrameWork.Messenger.AddListener("suspendStart", () => { suspend(true); });
        GameFrameWork.Messenger.AddListener("suspendEnd", () => { suspend(false); });

    }
    void Awake()
    {
        // Read in Awake so the value is ready before any wave starts.
        eachJiange = float.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.EveryMonstInterval));
    }
    public List<Monster> listMonstre()
    {
        return monsterList;
    }
    public void getDateOfLevel()
    {
        SpawnTiameJiange = float.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.refreshInterval));
        // The level number comes from the saved RecordOfGeneralModel key and selects the table row
        // that every wave method reads.
        levelnumNow = GameFrameWork.UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel");
        // int.Parse and float.Parse throw FormatException if the table cell is empty or not a
        // number.
        BloodAdd = int.Parse(LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.fixedIncrease));
        BloodIncrease = float.Parse(LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.Increase));
    }
    /// <summary>
    /// 第一波
    /// </summary>
    /// 
    public void firstWave()
    {
        // Slot index shared by the outer callback's passes through the closure; it moves up by one
        // each pass.
        int TwenCishu = 0;
        SpawnEachList = new List<Tween>();//初始化
        // Counts per slot, kept as table strings. An empty string means the slot has no enemies,
        // and the slot is skipped.
        string[] EachTypeNum = new string[4]; 
        EachTypeNum[0] = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.FirstTypeOneNum);
        EachTypeNum[1] = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.FirstTypeTwoNum);
        EachTypeNum[2] = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.FirstTypeThreeNum);
        EachTypeNum[3] = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.FirstTypeOneFour);
        IsHaveBoss = false;
        //每批怪物的时间
        SpawnType = DOTween.Sequence().AppendCallback(delegate
        {

            // Skipping empty slots also keeps int.Parse from running on an empty count.
            if (EachTypeNum[TwenCishu] != "")
            {
                string ID = EnemyID(TwenCishu);
                string BossType = LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.IsBoss);
                // Any IsBoss value other than "0" counts as a boss. The alert is raised only for
                // the first such slot in the wave.
                if (BossType != "0" && !IsHaveBoss)
                {
                    IsHaveBoss = true;
                    HaveBoss();
                }
                //每个怪物的时间
                SpawnEach = DOTween.Sequence().InsertCallback(eachJiange, delegate
                        {
                            /**初始化对象池，若无对象池 重新初始化化，有 取第一个 **/
                            if (GameScript_.IsGameOver)
                            {
                                // After game over the loop keeps running, but each pass spawns
                                // nothing.
                                return;
                            }
                            Transform tran;
                            // The pool is a child of this object named with the enemy ID plus
                            // "_Pool". A pooled child is taken first; otherwise a new enemy is
                            // built from the model named in the enemy and model tables.
                            if (transform.Find(ID + "_Pool"))
                            {
                                if (transform.Find(ID + "_Pool").childCount > 0)
                                {
                                    // The taken child is moved under Character below, which
                                    // empties the pool unless enemies are put back into it.
                                    tran = transform.Find(ID + "_Pool").GetChild(0);
                                }
                                else
                                {
                                    string poolName = LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.ModelName);
                                    string name = ModelCsvDate.Getinstance().ValueGet(poolName, ModelCsvDate.TagOfCSV.Name);
                                    tran = GamEnemey(name);

                                }
                            }
                            else
                            {
                                // A missing pool is created empty here, so the first enemy of each
                                // type is always newly built.
                                GameObject obj = new GameObject();
                                obj.name = ID + "_Pool";
                                obj.transform.parent = transform;
                                string poolName = LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.ModelName);
                                string name = ModelCsvDate.Getinstance().ValueGet(poolName, ModelCsvDate.TagOfCSV.Name);
                                tran = GamEnemey(name);
                            }
                            tran.gameObject.AddComponent<Monster>();
                            monsterList.Add(tran.GetComponent<Monster>());
                            // Reparenting under Character takes the enemy out of this object's
                            // children, so the child cleanup in StopSpawn does not remove it.
                            tran.parent = CharacterGam.transform;
                            // Passes this spawner to the enemy along with its ID and boss value.
                            tran.GetComponent<Monster>().SetDateOfId(ID, BossType, this);
                        }
                )
                         .SetLoops(int.Parse(EachTypeNum[TwenCishu]));
                SpawnEachList.Add(SpawnEach);
            }
            // Moves to the next slot. The outer loop makes one pass per slot, so this wave visits
            // slots 0 to 3.
            TwenCishu++;

        }).AppendInterval(SpawnTiameJiange).SetLoops(EachTypeNum.Length);
    }

    /// <summary>
    /// Maps slots 0 to 3 to the first wave's enemy ID columns; any other index returns an empty
    /// string.
    /// </summary>
    private string EnemyID(int num)
    {
        string EnemyID = "";
        switch (num)
        {
            case 0:
                EnemyID = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.FirstTypeOne);
                break;
            case 1:
                EnemyID = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.FirstTypeTwo);
                break;
            case 2:
                EnemyID = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.FirstTypeThree);
                break;
            case 3:
                EnemyID = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.FirstTypeFour);
                break;
        }
        return EnemyID;
    }

    /// <summary>
    /// 第2波
    /// </summary>
    public void SecondWave()
    {
        // Same flow as firstWave using the second-wave columns and ID lookup; only the table
        // columns differ.
        int TwenCishu = 0;
        SpawnEachList = new List<Tween>();
        string[] EachTypeNum = new string[4];
        EachTypeNum[0] = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.SecondTypeOneNum);
        EachTypeNum[1] = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.SecondTypeTwoNum);
        EachTypeNum[2] = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.SecondTypeThreeNum);
        EachTypeNum[3] = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.SecondTypeOneFour);
        IsHaveBoss = false;
        //每批怪物的时间
        SpawnType = DOTween.Sequence().AppendCallback(delegate
        {
            if (EachTypeNum[TwenCishu] != "")
            {
                string ID = SecondEnemyID(TwenCishu);
                string BossType = LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.IsBoss);
                if (BossType != "0" && !IsHaveBoss)
                {
                    IsHaveBoss = true;
                    HaveBoss();
                }
                //每个怪物的时间
                SpawnEach = DOTween.Sequence().InsertCallback(eachJiange, delegate
                {
                    if (GameScript_.IsGameOver)
                    {
                        return;
                    }
                    /**初始化对象池，若无对象池 重新初始化化，有 取第一个 **/
                    Transform tran;
                    if (transform.Find(ID + "_Pool"))
                    {
                        if (transform.Find(ID + "_Pool").childCount > 0)
                        {
                            tran = transform.Find(ID + "_Pool").GetChild(0);
                        }
                        else
                        {
                            string poolName = LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.ModelName);
                            string name = ModelCsvDate.Getinstance().ValueGet(poolName, ModelCsvDate.TagOfCSV.Name);
                            tran = GamEnemey(name);

                        }
                    }
                    else
                    {
                        GameObject obj = new GameObject();
                        obj.name = ID + "_Pool";
                        obj.transform.parent = transform;
                        string poolName = LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.ModelName);
                        string name = ModelCsvDate.Getinstance().ValueGet(poolName, ModelCsvDate.TagOfCSV.Name);
                        tran = GamEnemey(name);
                    }
                    tran.gameObject.AddComponent<Monster>();
                    tran.parent = CharacterGam.transform;
                    monsterList.Add(tran.GetComponent<Monster>());
                    tran.GetComponent<Monster>().SetDateOfId(ID, BossType, this);

                }
                ).SetLoops(int.Parse(EachTypeNum[TwenCishu]));
                SpawnEachList.Add(SpawnEach);
            }
            // The outer sequence runs four passes, so the second wave visits slots 0 to 3.
            TwenCishu++;

        }).AppendInterval(SpawnTiameJiange).SetLoops(4);
    }
    /// <summary>
    /// Second-wave version of EnemyID; an unknown index gives an empty string.
    /// </summary>
    private string SecondEnemyID(int num)
    {
        string EnemyID = "";
        switch (num)
        {
            case 0:
                EnemyID = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.SecondTypeOne);
                break;
            case 1:
                EnemyID = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.SecondTypeTwo);
                break;
            case 2:
                EnemyID = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.SecondTypeThree);
                break;
            case 3:
                EnemyID = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.SecondTypeFour);
                break;
        }
        return EnemyID;
    }
    /// <summary>
    /// 第3波
    /// </summary>
    public void ThirdWave()
    {
        // Same flow as firstWave using the third-wave columns and ID lookup.
        int TwenCishu = 0;
        SpawnEachList = new List<Tween>();
        string[] EachTypeNum = new string[4];
        EachTypeNum[0] = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.ThirdTypeOneNum);
        EachTypeNum[1] = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.ThirdTypeTwoNum);
        EachTypeNum[2] = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.ThirdTypeThreeNum);
        EachTypeNum[3] = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.ThirdTypeOneFour);
        IsHaveBoss = false;
        SpawnType = DOTween.Sequence().AppendCallback(delegate
        {
            if (EachTypeNum[TwenCishu] != "")
            {
                string ID = ThirdEnemyID(TwenCishu);
                string BossType = LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.IsBoss);
                if (BossType != "0" && !IsHaveBoss)
                {
                    IsHaveBoss = true;
                    HaveBoss();
                }
                //每个怪物的时间
                SpawnEach = DOTween.Sequence().InsertCallback(eachJiange, delegate
                {

                    if (GameScript_.IsGameOver)
                    {
                        return;
                    }
                    /**初始化对象池，若无对象池 重新初始化化，有 取第一个 **/
                    Transform tran;
                    if (transform.Find(ID + "_Pool"))
                    {
                        if (transform.Find(ID + "_Pool").childCount > 0)
                        {
                            tran = transform.Find(ID + "_Pool").GetChild(0);
                        }
                        else
                        {
                            string poolName = LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.ModelName);
                            string name = ModelCsvDate.Getinstance().ValueGet(poolName, ModelCsvDate.TagOfCSV.Name);
                            tran = GamEnemey(name);

                        }
                    }
                    else
                    {
                        GameObject obj = new GameObject();
                        obj.name = ID + "_Pool";
                        obj.transform.parent = transform;
                        string poolName = LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.ModelName);
                        string name = ModelCsvDate.Getinstance().ValueGet(poolName, ModelCsvDate.TagOfCSV.Name);
                        tran = GamEnemey(name);
                    }
                    tran.gameObject.AddComponent<Monster>();
                    monsterList.Add(tran.GetComponent<Monster>());
                    tran.parent = CharacterGam.transform;
                    tran.GetComponent<Monster>().SetDateOfId(ID, BossType, this);
                }
                ).SetLoops(int.Parse(EachTypeNum[TwenCishu]));
                SpawnEachList.Add(SpawnEach);
            }
            // The outer sequence runs four passes here, so all slots 0 to 3 are visited.
            TwenCishu++;

        }).AppendInterval(SpawnTiameJiange).SetLoops(4);
    }

    /// <summary>
    /// Third-wave version of EnemyID; an unknown index gives an empty string.
    /// </summary>
    private string ThirdEnemyID(int num)
    {
        string EnemyID = "";
        switch (num)
        {
            case 0:
                EnemyID = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.ThirdTypeOne);
                break;
            case 1:
                EnemyID = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.ThirdTypeTwo);
                break;
            case 2:
                EnemyID = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.ThirdTypeThree);
                break;
            case 3:
                EnemyID = LevelOfGameDate.Getinstan().ValveOfNum(levelnumNow, LevelOfGameDate.HorizontalDate.ThirdTypeFour);
                break;
        }
        return EnemyID;
    }
    //boss出来的时候调用
    private void HaveBoss()
    {
        // Raised from the outer callback when a wave reaches its first boss slot, before that
        // slot's inner sequence is created.
        gamePanelMag = PlayerMag.Instance.gamePanelMag;
        gamePanelMag.BossIsComing();
    }
    /// <summary>
    /// Kills the inner tweens first, then the outer one, then destroys the pool objects under this
    /// transform.
    /// </summary>
    public void StopSpawn()
    {

        //每批次停止
        if (SpawnEachList!=null)
        {
            for (int i = 0; i < SpawnEachList.Count; i++)
            {
                SpawnEachList[i].Kill(true);
            }
        }
        //总停止
        if (SpawnType!=null)
        {
            SpawnType.timeScale = 0;
            SpawnType.Kill(true);
        }
        // Destroy waits until the end of the frame, so childCount stays fixed and indexing by i
        // reaches every child.
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
    //单独子类停止
    public void suspend(bool isZanting)
    {
        // True pauses by setting every current tween's time scale to 0, and false restores it to
        // 1. Tweens from earlier waves are not in the list and are not affected.
        if (isZanting)
        {
            if (SpawnEachList!=null)
            {
                for (int i = 0; i < SpawnEachList.Count; i++)
                {
                    SpawnEachList[i].timeScale = 0;
                }
            }
            if (SpawnType !=null)
            {
                SpawnType.timeScale = 0;
            }
        }
        else
        {
            if (SpawnEachList!=null)
            {
                for (int i = 0; i < SpawnEachList.Count; i++)
                {
                    SpawnEachList[i].timeScale = 1;
                }
            }
            if (SpawnType !=null)
            {
                SpawnType.timeScale = 1;
            }
           
        }
    }
    /// <summary>
    /// Wraps the factory-made model in a new empty object named after the model, with the model at
    /// its local origin, and returns the wrapper. The wrapper starts at the world origin until it
    /// is moved.
    /// </summary>
    Transform GamEnemey(string EnemyName)
    {
        Transform characterGam = FactoryManager.assetFactory.EnemyGameObj(EnemyName).transform;
        {
            GameObject prefab = new GameObject();
            characterGam.parent = prefab.transform;
            characterGam.localPosition = Vector3.zero;
            prefab.name = characterGam.name;
            return prefab.transform;
        }

    }
    //销毁
    public void destoryGam(Monster monster)
    {
        // Only drops the reference from monsterList; the game object itself is left alone.
        monsterList.Remove(monster);
    }
}
