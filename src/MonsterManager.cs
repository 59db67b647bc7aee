/*
 * Spawns and tracks the monsters of each wave and applies area damage to them. InitMyWave must run
 * before StartByWave: it reads the level's health bonuses and builds up to three waves of (enemy
 * ID, count) pairs from the level table. StartByWave or StartByEndless expands a wave into a list
 * of enemy IDs and hands it to the SpawnMonster coroutine. The coroutine creates one monster per
 * EachInterval seconds, gives it a rising instance ID and stores it in monsterDic. Pausing, attack
 * toggling, both area attacks, RemoveMonster and Stop all work through monsterDic, and the
 * GameOver message triggers Stop.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GameFrameWork;
using UnityEngine;

public class MonsterManager : BaseMonoInstance<MonsterManager>
{
    private float refreshTime;
    private int currentLevel;
    /// <summary>
    /// Flat and multiplicative health bonuses that MonsterCharacter.Init reads in level mode.
    /// StartByEndless sets the flat part to 0.
    /// </summary>
    public int monsterBloodAdd;
    public float BloodIncrease;
    bool isPause;
    List<MonsterWaveData> monsterWaveData = new List<MonsterWaveData>();
    MonsterWaveData currentMonsterWaveData;
    int CurrentWave;
    /// <summary>
    /// Seconds between two spawns within a wave, read from the config table.
    /// </summary>
    float EachInterval;
    public Dictionary<long, MonsterCharacter> monsterDic = new Dictionary<long, MonsterCharacter>();
    /// <summary>
    /// Last instance ID handed out. It only grows and Stop doesn't reset it, so keys stay unique
    /// across waves.
    /// </summary>
    long tempID;

    /// <summary>
    /// Share of bomber damage that reaches the player; AttackDistanceMonster rounds the product up.
    /// </summary>
    float BomberPlayerFactor;
    /// <summary>
    /// Endless wave number before clamping. MonsterCharacter.BloodNumGet uses it as the count of
    /// health factors to multiply.
    /// </summary>
    public int EndLessXishu;

    /// <summary>
    /// Kept so that monsters spawned later inherit the current attack toggle.
    /// </summary>
    bool isMonsterAttackActive = true;
    /// <summary>
    /// Reads spawn spacing and the bomber factor once; a missing or non-numeric config value throws
    /// in float.Parse.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        EachInterval = float.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.EveryMonstInterval));
        BomberPlayerFactor = float.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.BomberPlayerFactor));
        Messenger.AddListener("GameStart", OnGameStart);
        Messenger.AddListener("GameOver", OnGameOver);
    }

    public void InitMyWave()
    {
        CurrentWave = 1;
        refreshTime = float.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.refreshInterval));
        // The level index comes from saved user data and selects the row for every ValveOfNum
        // lookup that follows.
        currentLevel = UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel");
        monsterBloodAdd = int.Parse(LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.fixedIncrease));
        BloodIncrease = float.Parse(LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.Increase));
        InitMonsterData();
    }

    /// <summary>
    /// Each wave reads four (ID, count) column pairs and keeps a pair only when its ID cell is
    /// non-empty; that pair's count must then parse as an int. The first wave is added even if
    /// empty, while the second and third are added only when they hold at least one pair, so the
    /// list ends with one to three waves.
    /// </summary>
    void InitMonsterData()
    {
        // Clearing first keeps a repeated InitMyWave from stacking waves.
        monsterWaveData.Clear();
        MonsterWaveData oneWave = new MonsterWaveData();
        string id;
        string num;
        id = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.FirstTypeOne);
        num = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.FirstTypeOneNum);
        if (!string.IsNullOrEmpty(id))
        {
            oneWave.AddValue(id, num);
        }
        id = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.FirstTypeTwo);
        num = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.FirstTypeTwoNum);
        if (!string.IsNullOrEmpty(id))
        {
            oneWave.AddValue(id, num);
        }
        id = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.FirstTypeThree);
        num = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.FirstTypeThreeNum);
        if (!string.IsNullOrEmpty(id))
        {
            oneWave.AddValue(id, num);
        }
        id = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.FirstTypeFour);
        num = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.FirstTypeOneFour);
        if (!string.IsNullOrEmpty(id))
        {
            oneWave.AddValue(id, num);
        }
        monsterWaveData.Add(oneWave);

        MonsterWaveData twoWave = new MonsterWaveData();
        id = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.SecondTypeOne);
        num = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.SecondTypeOneNum);
        if (!string.IsNullOrEmpty(id))
        {
            twoWave.AddValue(id, num);
        }
        id = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.SecondTypeTwo);
        num = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.SecondTypeTwoNum);
        if (!string.IsNullOrEmpty(id))
        {
            twoWave.AddValue(id, num);
        }
        id = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.SecondTypeThree);
        num = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.SecondTypeThreeNum);
        if (!string.IsNullOrEmpty(id))
        {
            twoWave.AddValue(id, num);
        }
        id = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.SecondTypeFour);
        num = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.SecondTypeOneFour);
        if (!string.IsNullOrEmpty(id))
        {
            twoWave.AddValue(id, num);
        }
        if (twoWave.ID.Count > 0)
        {
            monsterWaveData.Add(twoWave);
        }

        MonsterWaveData threeWave = new MonsterWaveData();
        id = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.ThirdTypeOne);
        num = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.ThirdTypeOneNum);
        if (!string.IsNullOrEmpty(id))
        {
            threeWave.AddValue(id, num);
        }
        id = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.ThirdTypeTwo);
        num = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.ThirdTypeTwoNum);
        if (!string.IsNullOrEmpty(id))
        {
            threeWave.AddValue(id, num);
        }
        id = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.ThirdTypeThree);
        num = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.ThirdTypeThreeNum);
        if (!string.IsNullOrEmpty(id))
        {
            threeWave.AddValue(id, num);
        }
        id = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.ThirdTypeFour);
        num = LevelOfGameDate.Getinstan().ValveOfNum(currentLevel, LevelOfGameDate.HorizontalDate.ThirdTypeOneFour);
        if (!string.IsNullOrEmpty(id))
        {
            threeWave.AddValue(id, num);
        }
        if (threeWave.ID.Count > 0)
        {
            monsterWaveData.Add(threeWave);
        }

    }


    /// <summary>
    /// wave is 1-based and must be at least 1. The method returns false without spawning when the
    /// level has fewer waves. On success monsterNum receives the total to spawn: wave pairs (A, 3)
    /// and (B, 2) give A, A, A, B, B and 5.
    /// </summary>
    public bool StartByWave(int wave,ref int monsterNum)// 这里是根据关卡生成怪物的数据
    {
        // Unpausing first lets the new coroutine spawn right away.
        SetPauseStatus(false);
        CurrentWave = wave;
        bool Isboss = false;
        if (monsterWaveData.Count >= wave)
        {
            currentMonsterWaveData = monsterWaveData[wave - 1];
            List<string> monsterGroup = new List<string>();
            for (int i = 0; i < currentMonsterWaveData.ID.Count; i++)//ID数量为几也就是怪物的种类的数量
            {
                for (int k = 0; k < currentMonsterWaveData.Num[i]; k++)//Num为怪物为此种也的数量
                {
                    string monsterID = currentMonsterWaveData.ID[i];
                    monsterGroup.Add(monsterID);
                    // Any ID whose IsBoss cell isn't "0" marks the wave; the message goes out
                    // once, before spawning starts.
                    if (LevelOfGameDate.Getinstan().getValueWithEnemy(monsterID, LevelOfGameDate.EnemyHorDate.IsBoss) != "0")
                    {
                        Isboss = true;
                    }
                }
            }
            if (Isboss)
            {
                Messenger.Broadcast("ThisWaveHaveBoss");
            }
            monsterNum = monsterGroup.Count;
            StartCoroutine(SpawnMonster(monsterGroup));
            return true;
        }

        return false;
    }
    /// <summary>
    /// EndLessXishu keeps the raw wave number for health scaling, while the table row is clamped to
    /// maxWaveNum. The flat bonus is cleared, and BloodIncrease is taken from the row's
    /// MonsterBloodAdd cell.
    /// </summary>
    public void StartByEndless(int monsterNum, int wavenum, int maxWaveNum)
    {
        EndLessXishu = wavenum;
        if (wavenum > maxWaveNum)
        {      
            wavenum = maxWaveNum;
        }
        
        SetPauseStatus(false);
        string[] currentWaveData = LevelOfGameDate.Getinstan().GetValueOfEndless(wavenum);
        monsterBloodAdd = 0;
        BloodIncrease = float.Parse(currentWaveData[(int)LevelOfGameDate.EndLessDateNode.MonsterBloodAdd]);
        List<string> monsterGroup = new List<string>();


        //"20001+0.3+10#20002+0.4+16#20003+0.2+6"
        string[] monsterList = currentWaveData[(int)LevelOfGameDate.EndLessDateNode.ProbabilityAndType].Split(new char[] { '#' });
        //     "C#M#T#B"
        string[] monsterType = currentWaveData[(int)LevelOfGameDate.EndLessDateNode.ProbabilityType].Split(new char[] { '#' });

        List<string> monstorID = new List<string>();
        List<float> monstorProbability = new List<float>();
        List<int> monstorNum = new List<int>();
        float tempProbability = 0;
        // Each entry is ID+chance+cap, and entries without exactly three parts are skipped.
        // Chances are summed into running limits so that each entry owns a slice of 0–1; for
        // example, 0.5, 0.25 and 0.15 give limits 0.5, 0.75 and 0.9.
        for (int i = 0; i < monsterList.Length; i++)
        {
            string[] valueInfo = monsterList[i].Split(new char[] { '+' }); //怪物类型 = monsterInfo[0]  刷新概率 = monsterInfo[1] 能刷出的数量 = monsterInfo[2]
            if (valueInfo.Length == 3)
            {
                monstorID.Add(valueInfo[0]);
                tempProbability += float.Parse(valueInfo[1]);
                monstorProbability.Add(tempProbability);
                monstorNum.Add(int.Parse(valueInfo[2]));

            }
        }

        // Each slot first takes a random token from the type list as a fallback, then the roll
        // picks the first entry whose limit exceeds it. If that entry's cap is used up, or the
        // roll lands at or above the last limit (0.9 or more in the example), the fallback stays.
        // The group therefore always holds monsterNum IDs.
        for (int i = 0; i < monsterNum; i++)
        {
            string ProbebanliyID = monsterType[Random.Range(0, monsterType.Length)]; ;//先去出来一个种类字符
            float roll = Random.Range(0f, 1f);//从0-1间取一个数值
            for (int k = 0; k < monstorProbability.Count; k++)//希瑶寻找的数字在0-1间的坐落位置
            {
                if (monstorProbability[k] > roll)//现在在0-1概率的位置小于从0-1间取一个数字 说明概率由该怪物产生
                {
                    if (monstorNum[k] <= 0)//这个种类可以刷出来的数量达到上限 直接循环
                    {
                        break;
                    }
                    ProbebanliyID = monstorID[k];
                    monstorNum[k]--;
                    break;
                }
            }
            monsterGroup.Add(ProbebanliyID);
        }
        StartCoroutine(SpawnMonster(monsterGroup));
    }

    /// <summary>
    /// Spawns at most one monster per pass and waits EachInterval seconds after each pass, paused
    /// passes included, so pausing delays spawns by whole intervals. It stops right after the last
    /// spawn. The group must not be empty.
    /// </summary>
    IEnumerator SpawnMonster(List<string> monsterGroup)
    {
        int currentMonsterIndex = 0;
		 
		while (true)
		{
			 
            if (!isPause)
			{ 
                string monsterID = monsterGroup[currentMonsterIndex];
                // The enemy ID maps to a model ID, which maps to the asset name the factory loads.
                string modelid = LevelOfGameDate.Getinstan().getValueWithEnemy(monsterID, LevelOfGameDate.EnemyHorDate.ModelName);
                string modelName = ModelCsvDate.Getinstance().ValueGet(modelid  ,ModelCsvDate.TagOfCSV.Name);
                GameObject monster = FactoryManager.assetFactory.EnemyGameObj(modelName);
                GameObject monsterObj = gameObject.CreateLocalChild(monster);
                MonsterCharacter monsterIns = monsterObj.AddComponent<MonsterCharacter>();
                
                // The ID is advanced before Init so that the monster and monsterDic share one key.
                // The position is set after Init because it depends on the monster type Init just
                // parsed.
                tempID++;
                monsterIns.Init(monsterID, tempID);
                monsterIns.SetAttackActive(isMonsterAttackActive);
                monsterDic[tempID] = monsterIns;
                monsterObj.transform.position = MonsterSpawnAreaManager.Instance.GetSpawnPos(monsterIns.monsterType);
				                if (++currentMonsterIndex >= monsterGroup.Count)
                {
                    break;
                }
            }
			yield return new WaitForSeconds(EachInterval);
		}
    }

    GameObject invincibleEffect;

    /// <summary>
    /// Created under the player root on first use and reused afterwards. It is visible while
    /// monster attacks are off.
    /// </summary>
    GameObject InvincibleEffect
    {
        get
        {
            if (invincibleEffect == null)
            {
                invincibleEffect = PlayerMag.Instance.PlayerTransRoot.gameObject.CreateLocalChild(FactoryManager.assetFactory.EffectNotInstanceGet("Effect_fanghuzhao"));
            }
            return invincibleEffect;
        }
    }
	// 设置全部怪物可不可以攻击的接口
    public void SetMonsterAttackActive(bool isAtkActive)
    {
        // Reading the property creates the shield effect if needed, even when attacks are being
        // enabled.
        InvincibleEffect.SetActive(!isAtkActive);
        isMonsterAttackActive = isAtkActive;
        foreach (var iter in monsterDic.Values)
        {
            iter.SetAttackActive(isAtkActive);
        }
    }

    GameObject bombEffect;
    /// <summary>
    /// Overwritten by AttackDistanceMonster with the first part of its effect string.
    /// </summary>
    private string BurstEffectName = "Effect_fanghuzhao";

    /// <summary>
    /// Created lazily under the player root on first use and reused afterwards.
    /// </summary>
    GameObject BombEffect
    {
        get
        {
            if (bombEffect == null)
            {
                bombEffect = PlayerMag.Instance.PlayerTransRoot.gameObject.CreateLocalChild(FactoryManager.assetFactory.EffectNotInstanceGet("Effect_hongzha"));
            }
            return bombEffect;
        }
    }
    //爆门造成的伤害
    public void AttackAllMonster(int hurt)
    {
        // Plays a sound now. 3000 ms later it shows the bomb effect for another 3000 ms and at the
        // same moment starts damaging the monsters, one per 50 ms tick.
        SoundManager.Instance.PlayAudioOnce(120122, null);

        TimerBehaviour.SetTimer(gameObject, 3000, (param) =>
        {
            BombEffect.SetActive(true);

            TimerBehaviour.SetTimer(BombEffect, 3000, (args) =>
            {
                BombEffect.SetActive(false);
            });

            // The key list is a snapshot, so monsters spawned afterwards aren't hit, and
            // TryGetValue skips any that were removed in the meantime.
            List<long> childID = new List<long>();
            foreach (var item in monsterDic.Keys)
            {
                childID.Add(item);
            }
            int index = 0;
            TimerBehaviour.SetTimer(gameObject, 50, (args) =>
            {

                MonsterCharacter character = null;
                if (childID.Count > index && monsterDic.TryGetValue(childID[index], out character))
                {
                    character.BeAttack(hurt, false);
                }
                index++;
            }, null, childID.Count);
        });
    }

	// 给出爆炸怪技能配置文件中爆炸特效的名称 最大的爆炸范围 杀死怪物范围 怪物爆炸的位置
    public void AttackDistanceMonster(string EffectName, float Distance, int HurtNum, Vector3 CharacterPos)
    {
		// EffectName is "name#seconds": part 0 names the effect and part 1 is the delay between
		// hits, so "name#0.1" gives 100 ms ticks. Without a '#', reading part 1 throws.
		string[] EffectList = EffectName.Split('#');
		BurstEffectName = EffectList[ 0 ];
        SoundManager.Instance.PlayAudioOnce(120125, null);
        GameObject BurstEffect = PlayerMag.Instance.PlayerTransRoot.gameObject.CreateLocalChild(FactoryManager.assetFactory.EffectGet(BurstEffectName));
        TimerBehaviour.SetTimer(gameObject, 0, (param) =>
        {
            // The effect is placed at the blast point and destroyed after 3000 ms.
            BurstEffect.transform.position = CharacterPos;
            BurstEffect.SetActive(true);

            TimerBehaviour.SetTimer(BurstEffect, 3000, (args) =>
            {
                GameObject.Destroy(BurstEffect);
            });

            // Uses plain distance, not squared, and collects instance IDs, which match the
            // monsterDic keys; the collected monsters are then hit one per tick.
            List<long> childID = new List<long>();
            foreach (var item in monsterDic.Values)
            {
                if (Vector3.Distance(item.transform.position, CharacterPos) <= Distance)
                {
                    childID.Add(item.mInstanceID);
                }
            }
            int index = 0;
            TimerBehaviour.SetTimer(gameObject, float.Parse(EffectList[ 1 ]) * 1000, (args) =>
            {
                MonsterCharacter character = null;
                if (childID.Count > index && monsterDic.TryGetValue(childID[index], out character))
                {
                    character.BeAttack(HurtNum, false);
                }
                index++;
            }, null, childID.Count);
            // The player is hit at once if inside the same radius, for HurtNum ×
            // BomberPlayerFactor rounded up. For example, 50 × 0.3 gives 15, and 45 × 0.3 = 13.5
            // becomes 14.
            if (Vector3.Distance(CharacterPos, PlayerMag.Instance.transform.position) <= Distance)
            {
                PlayerMag.Instance.HitByEnemy(Mathf.CeilToInt(HurtNum * BomberPlayerFactor));
            }
        });
    }

    /// <summary>
    /// Destroys and forgets one monster; unknown IDs are ignored.
    /// </summary>
    public void RemoveMonster(long id)
    {
        MonsterCharacter character = null;
        if (monsterDic.TryGetValue(id, out character))
        {
            GameObject.Destroy(character.gameObject);
            monsterDic.Remove(id);
        }
    }

    /// <summary>
    /// Destroys every monster and cancels this object's timers and the spawn coroutine. It also
    /// hides the bomb effect and re-enables attacks, which hides the shield effect.
    /// </summary>
    public void Stop()
    {
        foreach (var item in monsterDic.Values)
        {
            GameObject.Destroy(item.gameObject);
        }
        TimerBehaviour.StopTimer(gameObject);
        monsterDic.Clear();
        StopAllCoroutines();
        BombEffect.SetActive(false);
        SetMonsterAttackActive(true);
    }

    /// <summary>
    /// Also stops SpawnMonster from creating monsters while paused. Monsters spawned later start
    /// unpaused from their own Init.
    /// </summary>
    public void SetPauseStatus(bool pause)
    {
        isPause = pause;
        foreach (var item in monsterDic.Values)
        {
            item.SetPauseStatus(isPause);
        }
    }

    void OnGameStart()
    {
        SetMonsterAttackActive(true);
    }

    void OnGameOver()
    {
        Stop();

    }


    /// <summary>
    /// Parallel lists in which Num[i] is how many of ID[i] the wave spawns. AddValue parses the
    /// count, so a blank count throws.
    /// </summary>
    public class MonsterWaveData
    {
        public List<string> ID;
        public List<int> Num;

        public MonsterWaveData()
        {
            ID = new List<string>();
            Num = new List<int>();
        }
        public void AddValue(string id, string num)
        {
            ID.Add(id);
            Num.Add(int.Parse(num));
        }
    }
}
