/*
 * Runs one enemy from spawn to death. SetDateOfId starts it: it caches scene references, loads
 * stats for the ID from LevelOfGameDate and picks a movement mode from the type string. It places
 * the enemy and registers a health bar with MonsterSlider. Update watches for arrival at AttackPos
 * and then starts AttackPlayer's looping tween, which damages PlayerMag. AttackByPlayer takes
 * damage, plays hit or death clips and, on death, calls GoDied after one second to return the
 * object to its pool. Pausing comes through the suspend messages or GameScript.IsGameOver, which
 * zero tween time scales and clip speeds.
 */
using UnityEngine;
using DG.Tweening;
using GameFrameWork;
using UnityEngine.AI;


public class Monster : MonoBehaviour {
    string MonsterType = "";//1 偷袭怪    敌人种类 可锁定（ 光圈效果）
    string Id = "";//ID编号
    float AttackRadius;//攻击距离
    string nameThis = "";//怪物名称
    int AttckNUm = 0;//攻击
    int BloodNum = 0;//血量
    /// <summary>
    /// Seconds between attacks, the reciprocal of the table's attack speed: a speed of 2 gives 0.5
    /// s.
    /// </summary>
    float AttavkTime = 0f;//攻击速度 秒
    float MoveSpeed = 0;//移动速度
    int totalBloodVolume = 0;//敌人总血量
    float PlaneFlyTime = 0;


    Transform Hammer_Prefab;
    Animation anima_;//动画变量
    public GameObject BodyColider;//身体碰撞器

    GameScript gamescripte;

    Tween MoveTween;
    Tween AttackTween;//攻击完玩家停止状态动画


    Tween SpawnTween;//敌人出生动画

    Transform parentPool;    //放牙圈的位置

    NavMeshAgent navMeshAgent;

    private bool IsMoveing = false;
    private bool IsAttacking = false;
    MonsterMoveType moveType = MonsterMoveType.NavMove;

    bool IsPlaneISAttackPos = false;//飞机是否已经到达指定位置
    bool IsDeath = false;//怪物是否死亡
    /// <summary>
    /// While true, PlayAnimation ignores any clip except die001; PlayAnimation clears it when the
    /// current clip's length has elapsed.
    /// </summary>
    bool IsAnimatorOver = false;//动画标志位，不让其他动画覆盖
    private bool canResurrection;//是否需要复活
    private bool isArrive;//已经到达目的地
    /// <summary>
    /// Point the enemy heads for; once reached, Update switches it to attacking.
    /// ISHaveSamePosOtherEnemy reads it from other enemies too.
    /// </summary>
    public Vector3 AttackPos;//目的地指标
    Vector3 PlaneEndPos;//飞机的目标绕飞位置
    string ThisTimeday = "";
    float npcHeight = 0;

    /// <summary>
    /// Once set, PlayAnimation returns at once for every clip, so nothing can replace the death
    /// animation.
    /// </summary>
    bool IsPlayDie = false;  //是否开始死亡动画
    string anima = "";
    public Transform E_top;//顶部动画

    SliderItem slideritem;
    SpawnMag spawnmag;

    public SliderItem Bloodslider
    {
        set { slideritem = value; }
    }

    /// <summary>
    /// Called from SetDateOfId rather than by Unity. Each call adds a pair of suspend listeners,
    /// which OnDestroy removes.
    /// </summary>
    void Awake_()
    {
        canResurrection = false;
        gamescripte = GameScript.Instance;
        // The "Bip001" bone object acts as the hit body; it is switched off on death so later
        // shots no longer register.
        BodyColider = GameTool.GetTheChildComponent<Transform>(gameObject, "Bip001").gameObject;
        // GoDied reparents the enemy under this object's "<Id>_Pool" child.
        parentPool = GameObject.FindGameObjectWithTag("SpawnPoint").transform;
        anima_ = transform.GetComponentInChildren<Animation>();

        Hammer_Prefab = GameObject.FindGameObjectWithTag("Player").transform;
        E_top = GameTool.GetTheChildComponent<Transform>(gameObject, "E_top");
        // The lambdas are kept in fields so OnDestroy can remove the same delegate instances it
        // added here.
        Messenger.AddListener("suspendStart", suspendStart = () => { suspend(true); });
        Messenger.AddListener("suspendEnd", suspendEnd = () => { suspend(false); });
    }
    MsgCallback suspendStart, suspendEnd;
    void OnDestroy()
    {
        Messenger.RemoveListener("suspendStart", suspendStart);
        Messenger.RemoveListener("suspendEnd", suspendEnd);
        if (shootEffect)
            Destroy(shootEffect);
    }

    void Start ()
    {
        ThisTimeday = "_"+TimeMag.GetInstance .Getmonth ()+"_"+TimeMag .GetInstance .GetDay ();
	}

    void Update()
    {
        // While the game is over, every frame re-applies the pause and marks canResurrection, so
        // the first frame after it ends resumes the enemy exactly once.
        if(gamescripte== null)gamescripte = GameScript.Instance;
        if(gamescripte.IsGameOver)
        {
            suspend(true);
            canResurrection = true;
        }
        else
        {
            if (canResurrection )
            {
                canResurrection = false;
                suspend(false);
            }
        }
        // Arrival checks run only while the enemy is still travelling.
        if (!IsMoveing || isArrive) return;
        if (moveType == MonsterMoveType.NavMove)
        {
            // NavMove uses full 3D distance against the table's attack range, while the other two
            // modes flatten AttackPos to the enemy's own height and use a fixed 2 units.
            if (Vector3.Distance(transform.position,AttackPos) <= AttackRadius)
            {
                StopMove();
                IsMoveing = false;
                isArrive = true;
                AttackPlayer();
            }
        }
        else if(moveType == MonsterMoveType.TweenMove)
        {
            if (Vector3.Distance(transform.position, new Vector3(AttackPos.x, transform.position.y, AttackPos.z)) < 2)
            {
                StopMove();
                IsMoveing = false;
                isArrive = true;
                AttackPlayer();
            }
        }
        else if (moveType == MonsterMoveType.FlyMove)
        {
            if (Vector3.Distance(transform.position, new Vector3(AttackPos.x, transform.position.y, AttackPos.z)) < 2)
            {
                IsMoveing = false;
                isArrive = true;
                AttackPlayer();
            }
        }
        
    }

    //生成怪物时调用模型初始化状态
    public void SetDateOfId(string ID,string BossType, SpawnMag spawn)
    {
        MonsterType = BossType;
        // Awake_ has to run before InitAnima and the placement methods, which use the Animation
        // component and player transform it caches.
        Awake_();
        spawnmag = spawn;

        // Clip speeds live on the Animation component, which outlives this script (GoDied destroys
        // only the Monster component), so speeds left at 0 by a pause or death are reset here.
        InitAnima();
        IsDeath = false;
        BodyColider.SetActive(true);
        IsPlayDie = false;
        // Cleared so the placement method below sets a fresh destination for this spawn.
        AttackPos = Vector3.zero;
        Id = ID;


        string shootEffect = LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.ShootEffect);
        if (!string.IsNullOrEmpty(shootEffect))
        {
            GameObject effect = FactoryManager.assetFactory.EffectGet(shootEffect);
            // The path starts with this object's own name, so it resolves only when the enemy has
            // a direct child with that same name.
            string effectpath = name + "/Bip001/Bip001 Prop1/E_wq";  // /E_wq
            this.shootEffect = transform.Find(effectpath).gameObject.CreateLocalChild(effect);
            this.shootEffect.SetActive(false);
        }


        string[] rID = LevelOfGameDate.Getinstan().getValueWithEnemy(ID);
        nameThis = LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.Name);
        // Health is (table health + spawn BloodAdd) times BloodIncrease, truncated to int: 100
        // health, +20 and x1.5 gives 180. Full health is stored too for the bar ratio.
        totalBloodVolume = BloodNum = (int)((int.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.Health)) + spawn.BloodAdd)* spawn.BloodIncrease);
        AttckNUm = int.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.Attack));
        AttavkTime = 1 / float.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.SpeedAttack));
        MoveSpeed = float.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.SpeedMove));

        // Parsed with int.Parse, so the attack-distance cell must hold a whole number.
        AttackRadius = int.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.AttackDistance));

        // Audio ids are only read for type "0"; other types keep the default 0 ids.
        if (BossType == "0")
        {
            AudioBirth = int.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.AudioBirth));
            AudioAttack = int.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.AudioAttack));
            AudioByAttack = int.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.AudioByAttack));
            AudioDie = int.Parse(LevelOfGameDate.Getinstan().getValueWithEnemy(ID, LevelOfGameDate.EnemyHorDate.AudioDie));
        }

        transform.gameObject.SetActive(true);
        // Set before placement so Update starts its arrival checks at once.
        IsMoveing = true;

        switch (BossType)
        {
            case "0":moveType = MonsterMoveType.NavMove;
                SetPosThis();
                break;
            case "1":moveType = MonsterMoveType.TweenMove;
                TankPoS();
                break;
            case "2":moveType = MonsterMoveType.FlyMove;
                aircraftPOS();
                break;
            // Type "3" neither moves nor places the enemy, and moveType stays as it was.
            case "3":
                break;
        }

        // RandomInt returns 0 to 99, so each sound gated this way plays about 8% of the time.
        if(RandomInt()<8)
            SoundManager.Instance.PlayAudioOnce(AudioBirth);
        // Gives this enemy its health bar through the Bloodslider setter; AttackByPlayer uses that
        // bar, so it must not run before this call.
        MonsterSlider.GetInstance.GreatSlider(this);
    }

    public void AttackByPlayer(int num,bool isHeadKill = false)//攻击     bullet中
    {
        BloodNum -= num;
 
        // The IsDeath check makes the death branch run once, even when more hits land during the
        // one-second death delay.
        if(BloodNum <=0 && !IsDeath)
        {
            IsDeath = true;//标记死亡
            StopMoveAttack();
            if(isHeadKill)
                Messenger.Broadcast("mosterDie");
            else
                Messenger.Broadcast("destoryMonster");
            slideritem.DontFollow();
            if(RandomInt()<8)
                SoundManager.Instance.PlayAudioOnce(AudioDie);
            // Plays die001 and disables the body collider now; IsPlayDie then blocks any other
            // clip. After one second the enemy returns to the pool.
            DOTween.Sequence().
            AppendCallback (()=> {
                PlayAnimation(Aniamter.die001);
                BodyColider.SetActive(false);//关闭碰撞器
                IsPlayDie = true;
            }).InsertCallback(1, () => {
                GoDied(false);//回到对象池
            });
            return;
        }
        if (RandomInt() < 8)
            SoundManager.Instance.PlayAudioOnce(AudioByAttack);
        // A hit halts movement and freezes the attack loop at time scale 0, so the enemy cannot
        // hurt the player while staggered.
        StopMove();
        if (AttackTween != null) AttackTween.timeScale = 0;//如果被攻击不能伤害玩家
        if (!IsDeath)//怪物必须不死亡
        PlayAnimation(Aniamter.hit001);
        // Bar fill is the remaining share of health: 45 of 180 shows 0.25.
        slideritem.ShowSlider((float)BloodNum/(float)totalBloodVolume);//修改自己的slider
        // Stand starts 0.2 s after the hit clip and recovery 0.4 s after hit plus stand: with 0.5
        // s and 1 s clips, stand at 0.7 s and recovery at 1.9 s.
        DOTween.Sequence().InsertCallback(LenthAnimation(Aniamter.hit001) + 0.2f, () =>
        {
            PlayAnimation(Aniamter.stand);
        }).
        InsertCallback(LenthAnimation(Aniamter.hit001) + LenthAnimation(Aniamter.stand) + 0.4f, () => {
            if (!IsDeath)
            {
                // PlayMove toggles the move tween back on to pair with the StopMove above; an
                // enemy that has already arrived only resumes its attack loop.
                if (IsMoveing) PlayMove();
                if (AttackTween != null) AttackTween.timeScale = 1;
                PlayAnimation(Aniamter.run);
            }//怪物还未死亡可以继续攻击  
        });

    }

    public void GoDied(bool isdestory = false)
    {
        // Reparents to the pool node for this enemy id before the object is deactivated.
        transform.parent = parentPool.Find(Id + "_Pool");
        StopMoveAttack();
        spawnmag.destoryGam(this);//从删除列表中移除
        // Destroy is deferred to frame end, so the rest of this method still runs; the next use of
        // this object gets a fresh Monster component.
        Destroy(transform.GetComponent<Monster>());//还原初始状态
        transform.gameObject.SetActive(false);

        if (!Hammer_Prefab)
        {
            Hammer_Prefab = GameObject.FindGameObjectWithTag("Player").transform;
        }
        // A normal death updates the game panel's enemy display, while a forced removal (isdestory
        // true) only detaches the health bar.
        if (!isdestory)
        {
            Hammer_Prefab.GetComponent<PlayerMag>().gamePanelMag.ShowEnemy(true);
        }
        else
            if(slideritem)
            slideritem.DontFollow();

    }

    void StopMoveAttack()
    {
        if (AttackTween != null)
        {
            // Kill(false) stops the attack loop without completing it, so no final hit fires.
            AttackTween.Kill(false);
        }
        if (anima_ && !string.IsNullOrEmpty(anima))
        {
            anima_[anima].speed = 0;
        }
        StopMove();
    }

    /// <summary>
    /// Pauses by zeroing time scales and clip speed instead of toggling pause, so
    /// StopMove/PlayMove's toggle state is left alone. A dead enemy's agent is never restarted.
    /// </summary>
    void suspend(bool isZAnting)
    {
        if(isZAnting)//暂停操作
        {
            if (AttackTween != null)
            {
                AttackTween.timeScale = 0;
            }
            if (SpawnTween != null)
            {
                SpawnTween.timeScale = 0;
            }
            if (anima_ && !string.IsNullOrEmpty(anima))
            {
                anima_[anima].speed = 0;
            }


            if (MoveTween != null)
            {
                MoveTween.timeScale = 0;
            }
            if (navMeshAgent && !IsDeath)
            {
                navMeshAgent.isStopped = true;
            }
        }
        else
        {
            if (AttackTween != null)
            {
                AttackTween.timeScale = 1;
            }
            if (SpawnTween != null)
            {
                SpawnTween.timeScale = 1;
            }
            if (anima_ && !string.IsNullOrEmpty(anima))
            {
                anima_[anima].speed = 1;
            }


            if (MoveTween != null)
            {
                MoveTween.timeScale = 1;
            }
            if (navMeshAgent && !IsDeath)
            {
                navMeshAgent.isStopped = false;
            }
        }
    }

    void aircraftPOS()
    {
        // Fliers use a wider band than ground enemies: 5 units nearer and 10 units farther than
        // the configured range.
        float distanceMin = float.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.MinDistance)) - 5;
        float distanceMax = float.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.MaxDistance)) + 10;
        if (!Hammer_Prefab )
        {
            Hammer_Prefab = transform.parent.Find("Hammer_Prefab");
        }
        float DistanceNow = Random.Range(distanceMin , distanceMax);

        // Integer overload, so the yaw offset is a whole number from -20 to 19 degrees.
        float ToOneAngle = Random.Range(-20, 20);//两边角度偏移
        Quaternion ToOneRotate = Quaternion.Euler(Hammer_Prefab.rotation.eulerAngles.x, Hammer_Prefab.rotation.eulerAngles.y + ToOneAngle, Hammer_Prefab.rotation.eulerAngles.z);//这个的旋转角度

        AttackPos = Hammer_Prefab.position + (ToOneRotate * Vector3.forward * DistanceNow);//实际想去的位置  玩家的位置加上偏移角度力的距离
        // Spawn and target lie on one ray from the player, the spawn three times as far: at
        // distance 20 they are 60 and 20 out, 40 apart. Both are then raised 10 units.
        Vector3 spwanPOINT = Hammer_Prefab.position + (ToOneRotate * Vector3.forward * (DistanceNow * 3));//出生后的位置

        AttackPos = new Vector3(AttackPos.x, AttackPos.y + 10, AttackPos.z);
        spwanPOINT = new Vector3(spwanPOINT.x, spwanPOINT.y + 10, spwanPOINT.z);
        transform.position = spwanPOINT;
        // Flight time is that gap over move speed, 40 / 4 = 10 s. It is kept for the looping
        // flight legs, while the entry tween below uses a fixed 3 s.
        PlaneFlyTime = (Vector3.Distance(spwanPOINT, AttackPos) / MoveSpeed);

        // Starts invisible; the entry callback scales it up to full size over the same 3 s it
        // takes to fly to AttackPos.
        transform.localScale = Vector3.zero;

        // The DOMove and DOScale tweens are started inside the callback and are not stored;
        // MoveTween holds only the outer sequence.
        MoveTween = DOTween.Sequence().AppendCallback(() => {
            transform.DOMove(AttackPos, 3);
            transform.DOScale(new Vector3(1, 1, 1), 3);
        });



    }

    void TankPoS()
    {
        float distanceMin = float.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.MinDistance));
        float distanceMax = float.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.MaxDistance));
        if (!Hammer_Prefab )
        {
            Hammer_Prefab = transform.parent.Find("Hammer_Prefab");
        }

        //随机出生点位
        int[] sideOffsets = { -30, 30 };
        // Spawn sits 30 units left or right of the player and DistanceNow ahead along world z,
        // regardless of which way the player faces.
        float sideOffset = sideOffsets[Random.Range(0, 2)];

        float DistanceNow = Random.Range(distanceMin, distanceMax);

            transform.position = new Vector3(Hammer_Prefab.position.x + sideOffset, Hammer_Prefab.position.y, Hammer_Prefab.position.z + DistanceNow);


        AttackPos = TargetPosTank(DistanceNow);//自己的目的地

        if (!transform.GetComponent<NavMeshAgent>())
        {
            transform.gameObject.AddComponent<NavMeshAgent>();
        }
        navMeshAgent = transform.GetComponent<NavMeshAgent>();
        // The agent runs at ten times the table move speed.
        navMeshAgent.speed = MoveSpeed * 10;

        navMeshAgent.SetDestination(AttackPos);

    }


    void SetPosThis()
    {
        float distanceMin = float.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.MinDistance));
        float distanceMax = float.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.MaxDistance));
        if (!Hammer_Prefab)
        {
            Hammer_Prefab = transform.parent.Find("Hammer_Prefab");
        }

        float ToOneAngle = Random.Range(-20, 20);//两边角度偏移
        float DistanceNow = Random.Range(distanceMin, distanceMax);

        Quaternion ToOneRotate = Quaternion.Euler(Hammer_Prefab.rotation.eulerAngles.x, Hammer_Prefab.rotation.eulerAngles.y + ToOneAngle, Hammer_Prefab.rotation.eulerAngles.z);//这个的旋转角度
        // Spawn point lies along the player's facing, turned by up to 20 degrees, at a random
        // distance within the configured range.
        Vector3 spwanPOINT = Hammer_Prefab.position + (ToOneRotate * Vector3.forward * (DistanceNow));

        // Plays the entry clip and moves to the spawn point at once; navigation starts 0.3 s after
        // the clip ends.
        SpawnTween = DOTween.Sequence().AppendCallback(() => {
            PlayAnimation(Aniamter.enter001);
            this.transform.position = spwanPOINT;
        }).InsertCallback(LenthAnimation(Aniamter.enter001) + 0.3f, () => {
            if (!transform.GetComponent<NavMeshAgent>())
            {
                transform.gameObject.AddComponent<NavMeshAgent>();
            }
            navMeshAgent = transform.GetComponent<NavMeshAgent>();
            navMeshAgent.speed = MoveSpeed;

            Vector3 dir = (transform.position - Hammer_Prefab.position).normalized;
            // Destination is 4 units from the player on the line toward the enemy: an enemy 15
            // units away walks about 11 units straight in.
            AttackPos = dir * 4 + Hammer_Prefab.position;//位置重合则修改位置
            transform.LookAt(AttackPos);
            navMeshAgent.SetDestination(AttackPos);

            // Cleared first because the entry clip's lock may still be active, which would make
            // PlayAnimation drop the run clip.
            IsAnimatorOver = false;
            PlayAnimation(Aniamter.run);
        });

        // The spawn effect appears at the spawn point at once, before the enemy is placed there by
        // the sequence.
        GameObject effect = FactoryManager.assetFactory.EffectGet("Effect_chuchang");
        effect.transform.position = spwanPOINT;


    }


    void StopMove()
    {
        if (MoveTween != null)
        {
            // TogglePause flips state, so StopMove and PlayMove must be called in alternation to
            // stop and restart as named.
            MoveTween.TogglePause();
        }
        if (navMeshAgent)//飞机行走与不是飞机
        {
            navMeshAgent.isStopped = true;
        }
    }
    void PlayMove()
    {
        if (MoveTween != null)
        {
            MoveTween.TogglePause();
        }
        if (navMeshAgent)//飞机行走与不是飞机
        {
            navMeshAgent.isStopped = false;
            if (!isArrive)
                PlayAnimation(Aniamter.run);
        }
    }


    void AttackPlayer()
    {

        // One callback at AttavkTime, looped without end, so the enemy strikes every AttavkTime
        // seconds until the tween is killed or frozen.
        AttackTween = DOTween.Sequence().InsertCallback(AttavkTime,()=> {
            PlayAnimation(Aniamter.attack001);
            if (RandomInt() < 8)
                SoundManager.Instance.PlayAudioOnce(AudioAttack);
            if (shootEffect)
            {
                shootEffect.SetActive(false);
                // With a shot effect, the effect is hidden, re-shown after a 300 timer, and damage
                // lands after a further 100 timer; without one, damage is immediate.
                TimerBehaviour.SetTimer(gameObject, 300, (args) =>
                    {
                        shootEffect.SetActive(true);
                        TimerBehaviour.SetTimer(gameObject, 100, (param) =>
                        {
                            Hammer_Prefab.GetComponent<PlayerMag>().HitByEnemy(AttckNUm);//打人
                        });

                    });
            }
            else
                Hammer_Prefab.GetComponent<PlayerMag>().HitByEnemy(AttckNUm);//打人

        }).SetLoops(-1);

    }


    private void jc()
    {
        if (anima != "die001")//防止位置错位 动画未播放完毕  
        {
            IsAnimatorOver = false;
        }
    }
    /// <summary>
    /// Member names double as clip names through Enum.GetName and ToString, so each must match a
    /// clip on the Animation component.
    /// </summary>
    enum Aniamter
    {
        enter001,
        attack001,
        hit001,
        run,
        die001,
        stand,
        nullAnima
    }



    enum MonsterMoveType
    {
        NavMove,
        TweenMove,
        FlyMove
    }

    void PlayAnimation(Aniamter PlayEnem,string AnimatorName = "")
    {
        // Only die001 can override a clip that is still playing, and nothing plays once death has
        // started.
        if ((IsAnimatorOver && PlayEnem != Aniamter.die001)||IsPlayDie) return;
        IsAnimatorOver = true;
        if (AnimatorName != "")
            anima = AnimatorName;
        else
            anima = System.Enum.GetName(PlayEnem.GetType(), PlayEnem);
        if (anima_)
        {
            anima_.Play(anima);

            DOTween.Sequence().InsertCallback(anima_[anima].length, () =>
            {
                // The check reads the current clip when the timer fires, so if die001 started
                // meanwhile the lock stays on for good.
                if (anima != "die001")
                {
                    IsAnimatorOver = false;
                }
            });
        }
    }



    void aircraftMovePathOne()    //飞机来回往复
    {
        // This and aircraftMovePathTween call each other on completion, so the flier shuttles
        // between AttackPos and PlaneEndPos, each leg taking PlaneFlyTime.
        MoveTween = transform.DOMove(AttackPos, PlaneFlyTime).OnComplete (() => {
            aircraftMovePathTween();//小飞机再飞一走 绕向左边
        });
    }

    void aircraftMovePathTween()//目的地到终点
    {
        MoveTween = transform.DOMove(PlaneEndPos, PlaneFlyTime).OnComplete(() =>
        {
            aircraftMovePathOne();
        });
    }

    Vector3 TargetPosTank(float DistanceNow)
    {

        // Integer yaw offset from -10 to 9 degrees; the target lies at the same distance as the
        // spawn, along the player's turned facing.
        float angle = Random.Range(-10, 10);
        Quaternion TargetPotRotate = Quaternion.Euler(Hammer_Prefab.rotation.eulerAngles.x, Hammer_Prefab.rotation.eulerAngles.y+ angle, Hammer_Prefab.rotation.eulerAngles.z);
        AttackPos = Hammer_Prefab.position + (TargetPotRotate * Vector3.forward * (DistanceNow));
        return AttackPos;
    }

    bool ISHaveSamePosOtherEnemy(Vector3 TargetPos)
    {
        // Returns false if any other enemy's AttackPos is within 2 units of TargetPos. It skips
        // objects named "Body" or "Head" and this enemy's first child, and expects each other
        // match to carry a Monster.
        GameObject[] m = GameObject.FindGameObjectsWithTag("Enemy");
        bool IsBig = true;//任务无任何问题
        for (int i=0;i < m.Length ;i++)
        {
            if(m[i].name!="Body"&&m[i].name!="Head" && m[i].gameObject!= transform.GetChild(0).gameObject )
            {
                Vector3 TimePos = m[i].GetComponent<Monster>().AttackPos;
                if (Vector3.Distance(TargetPos,TimePos)<2)
                {
                    IsBig = false;
                    break;
                }
            }
        }
        return IsBig;
    }

    float LenthAnimation(Aniamter PlayEnem)
    {
        float Lenth = 0;
        // Returns 0 without an Animation component, so delays built from it shrink to their fixed
        // offsets.
        if (anima_)
        {
            string AnimatorName = System.Enum.GetName(PlayEnem.GetType(), PlayEnem);
            Lenth = anima_[AnimatorName].length;
        }
        return Lenth;
    }


    void InitAnima()
    {
        // Expects all six clips to exist on the Animation component.
        anima_[Aniamter.attack001.ToString()].speed = 1;
        anima_[Aniamter.die001.ToString()].speed = 1;
        anima_[Aniamter.enter001.ToString()].speed = 1;
        anima_[Aniamter.hit001.ToString()].speed = 1;
        anima_[Aniamter.run.ToString()].speed = 1;
        anima_[Aniamter.stand.ToString()].speed = 1;
    }




    int RandomInt()//手动播放音效
    {
        return Random.Range(0,100);
    }
    GameObject shootEffect;

    int AudioBirth = 0;
    int AudioAttack = 0;
    int AudioByAttack = 0;
    int AudioDie = 0;
}
