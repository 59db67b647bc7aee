/*
 * Builds one enemy's stats from the level data tables, runs it through a set of status objects
 * chosen by its type, and applies hits, death and attacks to it. MonsterManager adds this
 * component to a freshly spawned object and then calls Init. Init reads every stat, registers a
 * health bar through MonsterSlider, fills StatusDic and enters the Spawn status. Update passes
 * each frame to the current status unless paused, and SetPauseStatus freezes or resumes the
 * animation clips of the registered statuses. BeAttack lowers health and shows the bar ratio while
 * the monster lives; on the first drop to zero or below it switches to Death, broadcasts a kill
 * message and raises saved kill counters.
 */
using System;
using GameFrameWork;
using UnityEngine;

public class MonsterCharacter : CharacterBase
{
    //↓（父物体上的脚本提取，策划在父物体上修改参数 程序取用）

    public enum MonsterType
    {
        /// <summary>
        /// These numbers match the integers in the table's MonsterType column, which Init casts
        /// directly. Only Fly gets its own status set in InitBehaviour, so any other value,
        /// including one outside this list, uses the ground statuses.
        /// </summary>
        Nomal = 1,//正常怪（地面）
        Shoot = 2,//射击怪（地面）
        Tank = 3,//坦克怪（地面）
        Fly = 4,//球怪（飞行）
        Burst = 5,//爆炸怪（飞行）
    }

    //↓（序列化脚本上的参数赋值，父子物体之间的关联脚本比对）
    public string Name;//名字
    /// <summary>
    /// Health at spawn. BeAttack divides the current BloodNum by it to get the health bar ratio.
    /// </summary>
    public int totalBloodVolume;
    public int AttckNum;//攻击次数
    /// <summary>
    /// Current health; the 100 only lasts until Init overwrites it.
    /// </summary>
    public int BloodNum = 100; //血量
    /// <summary>
    /// Seconds between attacks. Init stores the reciprocal of the table's attack speed, so a speed
    /// of 2 gives 0.5.
    /// </summary>
    public float AttavkTime;//攻击频率
    public float MoveSpeed;//移动速度
    /// <summary>
    /// Stored squared so it can be compared with squared distances; a table distance of 5 becomes
    /// 25.
    /// </summary>
    public float AttackRadiusSqr;//攻击半径
    public string BossType;//boss
    public string ShootEffectPath;//hitEffect
    public string BulletEffectPath;//bulletEffect
    public string EffectsOfDeath;
    public int ExplosiveDamage;
    public MonsterCharacter.MonsterType monsterType;//怪物类型
    public float Scale;//怪物体型大小
    public Transform mTransBody;
    public Transform mTransHead;
    public Transform E_top;//血条基位置
    public SliderItem sliderItem;  //敌人身上的血条

    /// <summary>
    /// When false, Attack does nothing. MonsterManager sets it right after Init and whenever
    /// attacks are toggled for all monsters.
    /// </summary>
    private bool isActiveAttack;
    public int AudioBirth;
    public int AudioAttack;
    public int AudioByAttack;
    public int AudioDie;

    /// <summary>
    /// Key of this monster in MonsterManager.monsterDic.
    /// </summary>
    public long mInstanceID;//实例ID
    public string resID;


    bool isPause;

    public float AttackDelayTime;//怪物出现第一次攻击延迟时间 

    /// <summary>
    /// Chance out of 100 of playing each sound. Init multiplies the table fraction by 100 and
    /// truncates, so 0.35 becomes 35, and statuses compare it against RandomInt.
    /// </summary>
    public int ProbabilitySpawnVideo;
    public int ProbabilityAttackVideo;
    public int ProbabilityByAttackVideo;
    public int ProbabilityDeadVideo;

    /// <summary>
    /// Set once when death starts, so further lethal hits neither replay death nor count the kill
    /// again.
    /// </summary>
    private bool IsDeath;
    /// <summary>
    /// Caches the animation and the named child transforms that the statuses and other code read
    /// from this monster.
    /// </summary>
    private void Awake()
    {
        mAnim = gameObject.GetComponent<Animation>();
        mTran = transform;
        mTransBody = transform.GetChildByName("Body");
        mTransHead = transform.GetChildByName("Head");
        E_top = this.gameObject.GetTheChildComponent<Transform>("E_top");

    }

	/// <summary>
	/// Each value is read as a string from the enemy table keyed by ID and then parsed; a missing
	/// or malformed number throws and leaves the monster half set up. The order matters: stats come
	/// before the health bar and before InitBehaviour enters Spawn, and SetPauseStatus runs last
	/// because it walks the filled StatusDic.
	/// </summary>
	public void Init(string ID ,  long instanceID) //对应关卡配置表获取对应ID怪物对应的属性
    {
        resID = ID;
        mInstanceID = instanceID;
        DateManager.GetInstance.GetIsEndless();
        LevelOfGameDate.Getinstan().getValueWithEnemy(ID);
        Name = LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.Name);
        if (!DateManager.GetInstance.GetIsEndless())
        {
            // Level mode: (table health + the level's flat bonus) × the level multiplier,
            // truncated. For example, health 100, bonus 20 and multiplier 1.5 give 180.
            totalBloodVolume = BloodNum = (int)((int.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.Health)) + MonsterManager.Instance.monsterBloodAdd) * MonsterManager.Instance.BloodIncrease);

        }
        else
        {
            // Endless mode scales table health by per-wave factors instead; see BloodNumGet.
            totalBloodVolume = BloodNum = BloodNumGet();
        }
        AttckNum = int.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.Attack));
        AttavkTime = 1/float.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.SpeedAttack)) ;
        MoveSpeed = float.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.SpeedMove));
        AttackRadiusSqr = Mathf.Pow(int.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.AttackDistance)), 2);
        BossType = LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.IsBoss);
        ShootEffectPath = LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.ShootEffect);
        BulletEffectPath = LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.Bullet);
        monsterType = (MonsterCharacter.MonsterType)int.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.MonsterType));
        Scale = float.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.Scale));
        AttackDelayTime =float.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID,LevelOfGameDate.EnemyHorDate.AttackDelayTime));
        EffectsOfDeath = LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.EffectsOfDeath);
        string exDamage = LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.ExplosiveDamage);
        ProbabilitySpawnVideo = (int)(float.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.SpawnVideo)) * 100);
        ProbabilityAttackVideo = (int)(float.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.AttackVideo)) * 100);
        ProbabilityByAttackVideo = (int)(float.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.ByAttackVideo)) * 100);
        ProbabilityDeadVideo = (int)(float.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.DeadVideo)) * 100);
        // The explosive damage cell may be blank, in which case ExplosiveDamage keeps its previous
        // value.
        if (!String.IsNullOrEmpty(exDamage))
        {
            ExplosiveDamage = int.Parse(exDamage);
        }
        MonsterSlider.GetInstance.GreatSlider(this);
        // Sound IDs use TryParse, so a blank or bad cell yields 0 instead of throwing.
        int.TryParse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.AudioBirth),out AudioBirth);
        int.TryParse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.AudioAttack),out AudioAttack);
        int.TryParse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.AudioByAttack),out AudioByAttack);
        int.TryParse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.AudioDie),out AudioDie);


        InitBehaviour();
        SetPauseStatus(false);

    }

    /// <summary>
    /// Multiplies table health by the endless table's MonsterBloodAdd factor for each row from 0 to
    /// EndLessXishu − 1, reading row ListLenth for any index past it. For example, health 100 with
    /// EndLessXishu 3 and factors 1.1, 1.2 and 1.0 gives 132; with EndLessXishu 0 the factor stays
    /// 1. It reads resID, which Init sets before calling it.
    /// </summary>
    int BloodNumGet()
    {
        int value = int.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(resID, LevelOfGameDate.EnemyHorDate.Health));
        int ListLenth = LevelOfGameDate.Getinstan().lenthOfList();
        float Xishu = 1;
        int row = 0;
        for (int i = 0; i < MonsterManager.Instance.EndLessXishu; i++)
        {
            row = i;
            if (i > ListLenth)
            {
                row = ListLenth;
            }
            Xishu *= float.Parse( LevelOfGameDate.Getinstan().ValueOfEndless(row, LevelOfGameDate.EndLessDateNode.MonsterBloodAdd));
        }
        return (int)(value * Xishu);
    }
    void InitBehaviour()
    {
       
        // Fly monsters get their own spawn, move and death statuses. Every other type, Burst
        // included, uses the ground set. The Idle, Shoot and BeAtk entries are the same for both.
        switch (monsterType)
        {
            case MonsterType.Fly://   怪物飞行
                StatusDic[StatusType.Spawn] = new MonsterStatus_FlySpawn();
                StatusDic[StatusType.Idle] = new MonsterStatus_Idle();
                StatusDic[StatusType.Walk] = new MonsterStatus_Fly();
                StatusDic[StatusType.Shoot] = new MonsterStatus_Shoot();
                StatusDic[StatusType.BeAtk] = new MonsterStatus_BeAtk();
                StatusDic[StatusType.Death] = new MonsterStatus_FlyDeath();
                break;
            default:
                StatusDic[StatusType.Spawn] = new MonsterStatus_Spawn();
                StatusDic[StatusType.Idle] = new MonsterStatus_Idle();
                StatusDic[StatusType.Walk] = new MonsterStatus_Walk();
                StatusDic[StatusType.Shoot] = new MonsterStatus_Shoot();
                StatusDic[StatusType.BeAtk] = new MonsterStatus_BeAtk();
                StatusDic[StatusType.Death] = new MonsterStatus_Death();
                break;
        }
        // Spawn is entered only after the map is complete, so the first status can switch to any
        // other.
        SetStatus(StatusType.Spawn);
    }

    void Update()
    {
        // currentStatus stays null until InitBehaviour runs, so a monster without Init does
        // nothing per frame.
        if (currentStatus != null && !isPause)
        {
            currentStatus.OnUpdate(this);
        }
    }
    /// <summary>
    /// Only clips that exist on the Animation are touched. Speed 0 freezes them in place and 1
    /// restores normal playback, while isPause also stops Update from driving the status.
    /// </summary>
    public void SetPauseStatus(bool pause)
    {
        isPause = pause;
        foreach (var iter in StatusDic.Values)
        {
            if (mAnim.GetClip(iter.mAnimName) != null)
            {
                mAnim[iter.mAnimName].speed = pause ? 0 : 1;
            }
        }
	}

    //怪物受击调用的接口
    public void BeAttack(int atkNum,bool isHeadKill)
    {
        // Health keeps falling below zero on later hits; only the first crossing runs the death
        // branch.
        BloodNum -= atkNum;
        if (BloodNum <= 0)
        {
            if (!IsDeath)
            {
                IsDeath = true;
               
                // The health bar is detached first so it stops tracking the dying body.
                sliderItem.DontFollow();
                PlayerMag.Instance.gamePanelMag.ShowEnemy(true);
                SetStatus(StatusType.Death);
                if (isHeadKill)
                {
                    // Head kills and other kills broadcast different messages to their listeners.
                    Messenger.Broadcast("mosterDie"); //爆头杀死怪物
                }
                else
                {
                    Messenger.Broadcast("destoryMonster"); 
                }
                // One specific enemy ID also awards a diamond and plays a burst effect at the
                // body. After 2000 ms it places another effect at the origin, destroys the burst
                // effect and broadcasts the diamond change.
                if (resID == "20114")
                {
                    DateManager.GetInstance.SetDiamonds("1");
                    GameObject BurstEffect = PlayerMag.Instance.PlayerTransRoot.gameObject.CreateLocalChild(FactoryManager.assetFactory.EffectNotInstanceGet("Effect_caibaodui01"));
                    BurstEffect.transform.position = this.transform.position;
                    TimerBehaviour.SetTimer(BurstEffect, 2000, (param) =>
                                        {
                                            FactoryManager.assetFactory.EffectGet("Effect_zuanshi").transform.position = new Vector3(0, 0, 0);
                                            GameObject.Destroy(BurstEffect);
                                            Messenger.Broadcast("ChangeDiamonds");
                                        });
                }

                // Kill counts are saved per enemy ID and in total, each under a key with the
                // current day appended and under one without it, so four counters rise by one per
                // kill.
                UserFileData.GetInstance().SetIntForKey(resID + TimeMag.GetInstance.ThisTimeDay(), UserFileData.GetInstance().GetIntForKey(resID + TimeMag.GetInstance.ThisTimeDay()) + 1);//记录杀小怪个数
                UserFileData.GetInstance().SetIntForKey(resID, UserFileData.GetInstance().GetIntForKey(resID)+1);//记录杀小怪个数

                UserFileData.GetInstance().SetIntForKey("monsterKill" + TimeMag.GetInstance.ThisTimeDay(), UserFileData.GetInstance().GetIntForKey("monsterKill" + TimeMag.GetInstance.ThisTimeDay()) +1);//记录杀怪个数

                UserFileData.GetInstance().SetIntForKey("monsterKill", UserFileData.GetInstance().GetIntForKey("monsterKill") + 1);//记录杀怪个数

            }
        }
        else if (!IsDeath)
        {
            // A surviving hit restarts the hit-reaction status and updates the bar; for example,
            // 60 of 200 health shows 0.3.
            SetStatus(StatusType.BeAtk);

            sliderItem.ShowSlider((float)BloodNum / totalBloodVolume);//给出比例 设置怪物头上的血条显示
        }
    }

    public void SetAttackActive(bool active)
    {
        isActiveAttack = active;
    }

    //怪物攻击调用的接口
    public void Attack()
    {
        // A Burst monster's attack deals no direct damage here. It starts its own Death status
        // instead and marks itself dead, without kill messages or counters, so later hits skip the
        // death branch.
        if (isActiveAttack)
        {
            if (monsterType == MonsterCharacter.MonsterType.Burst)
            {
                sliderItem.DontFollow();
                print("显示");
                 PlayerMag.Instance.gamePanelMag.ShowEnemy(true);
                SetStatus(StatusType.Death);
                IsDeath = true;
                return;
            }
            // Other types pass their table attack value to the player.
            PlayerMag.Instance.HitByEnemy(AttckNum);
        }
    }

    /// <summary>
    /// Releases the health bar when the object is destroyed, for example by MonsterManager.Stop or
    /// RemoveMonster, even if death never ran.
    /// </summary>
    private void OnDestroy()
    {
        if (sliderItem != null)
        {
            sliderItem.DontFollow();
        }
    }


    /// <summary>
    /// Unity's integer Range excludes the maximum, so this returns 0 to 99. A probability of 30
    /// therefore passes for 30 of the 100 outcomes.
    /// </summary>
    public int RandomInt()
    {
        return UnityEngine.Random.Range(0, 100);
    }
}
