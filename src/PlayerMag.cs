/*
 * Runs the player side of a round: gun stats, firing, hit damage, health and the nearby-monster
 * warnings. ShootEvent broadcasts "ShootEventPoint" each frame the trigger is held. OnShootPoint
 * then checks ammo, reload state, the aim gate in ShootNow and the fire-rate timer before calling
 * Shoot. Shoot casts one ray per pellet, AttackOther applies the damage, and SniperRifle recasts
 * through hidden colliders for penetration. UpdateGunDates must run once without the reload flag
 * before anything fires, and the static canBeControlled flag gates both shooting and the warnings
 * in Update.
 */
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine;

public class PlayerMag : MonoBehaviour
{

    /// <summary>
    /// Member names double as clip names played on GunAnim (through gunAnim) and as keys into
    /// GunAnimStr, which maps them to the clip names on HandAnimation.
    /// </summary>
    private enum AnimatorGun
    {
        huanzidan001,
        kaiqiang001,
        daiji
    }

    private static PlayerMag instance = null;
    public static PlayerMag Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMag>();
            }
            return instance;
        }
    }
    private int ContinuousBurst ;
    private Dictionary<AnimatorGun, string> GunAnimStr = new Dictionary<AnimatorGun, string>();

    private GameObject Gun;
    public GameObject cameraObject;
	 
	public Transform qiangKOu;
	
	private Vector3 muzzlePosition;
	private HitData hitData;
	private Ray ray;
	public float speed = 5.0f;
	private UnityEngine.RaycastHit rayCastHit;
	private LayerMask layerMask;

    /// <summary>
    /// Static, so it is shared by every PlayerMag. It is true from StartGameStartControlled until
    /// GameOver, and it gates both OnShootPoint and the warning checks in Update.
    /// </summary>
    public static bool canBeControlled = false;


    private int VibrationCoefficient; // 震动强度

    private int LevelOfGame; //当前关卡
    private int levelOfGuns ; //当前枪的级别
    private int NumberOfBullets; //弹夹子弹数量
    private int AttackNum; //当前枪的攻击力
    private string GunName; // 枪的名字
    private int BloodNum; // 玩家血量
    public float FiringRate; //当前枪的射速
    private float firingTime;

    private float RangeAttenuation; //  远距离衰减
    /// <summary>
    /// Seconds since the last shot, grown in Update and reset to 0 by each shot; a shot needs it to
    /// reach firingTime.
    /// </summary>
    private float ShootingInterval; //射击间隔

    private float ZhuangDnashijian;// 换弹时间

    private bool IsSanbdan; // 是否三连发 
    private bool isSniperRifle; // 是否是狙击枪
    private int snadanZidanshuliaang; // 三个点数量
    private int sandanchauntou; // 三点穿透次数
    
    /// <summary>
    /// Stays true while the clip has bullets and flips to false on the first empty trigger pull, so
    /// ChangeCartridgeClip is requested only once per empty clip.
    /// </summary>
    private bool IsCnashoot;
 
    /// <summary>
    /// Stored squared after Awake so Update can compare it against sqrMagnitude without a square
    /// root.
    /// </summary>
    private float mTipsDis = 0f;
    
    private int mTipsCount = 0;
    
    private int mLargeMonster = 0;
    
    public GamePanelMaag gamePanelMag
    {
        get
        {
            if (gamePanel == null)
            {
                gamePanel = GameObject.FindGameObjectWithTag("PlayGameUI").GetComponent<GamePanelMaag>();
            }
            return gamePanel;
        }
    }

    private GamePanelMaag gamePanel;
    private GameScript gameScripts;



    public bool IsLoading ;
	 
	private Animation HandAnimation;
	private FPH_Player_MouseRotator recoil;
	private SpawnMag spawnmag;
    private Vector3 rayone;
    private Vector3 raytwo;
    public Transform mTran;
    private Transform playerTransRoot;
	
	private void Awake()
	{

        mTran = transform;
		GameFrameWork.Messenger.AddListener("ShootEventPoint",OnShootPoint);
		
		mTipsDis = float.Parse(ConfigXlsDate.Getinstan().ValueOfID("50076"));
		mTipsDis *= mTipsDis;
		mTipsCount=int.Parse(ConfigXlsDate.Getinstan().ValueOfID("50075"));
		mLargeMonster = int.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.MonsterTips));
    }

    // Use this for initialization
    void Start ()
    {
	    spawnmag = GameObject.FindGameObjectWithTag("SpawnPoint").GetComponent<SpawnMag>();

        layerMask = 60417;
        hitData = new HitData();
        gameScripts = GameScript.Instance;
       recoil = transform.GetComponentInChildren<FPH_Player_MouseRotator>();
       GameFrameWork.Messenger.AddListener("mosterDie", () => isHeadKill(true));
       GameFrameWork.Messenger.AddListener("destoryMonster", () => isHeadKill(false));
    }

   
    public Transform PlayerTransRoot
    {
        get
        {
            if (null == playerTransRoot)
            {
                playerTransRoot = GameObject.Find("PlayerTransRoot").transform;
            }
			
            return playerTransRoot;
        }
    }

    public void InitPlayerTran()
    {
        mTran.position = PlayerTransRoot.position;
        mTran.rotation = PlayerTransRoot.rotation;
    }

    private void UpdateBloodDate()
    {
        // Health is kept at twice the configured value and ShowPanel halves it again for display.
        // Example: a configured 100 gives BloodNum 200 and a panel value of 100.
        BloodNum = int.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.playerBloodID))*2;
        LevelOfGame = GameFrameWork.UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel");
    }

    public void StartGameStartControlled()
    {
        ContinuousBurst = 0;
        recoil.resetCamera();
        canBeControlled = true;
		UpdateBloodDate();
    }

    public void ResetBlood()
    {
        UpdateBloodDate();
        gamePanelMag.ResetPanel();
    }


    /// <summary>
    /// Called with IsHZuangdan false to equip a gun and set all its stats. Called with it true
    /// after a reload, where only the clip refill happens, after the reload clip has played.
    /// </summary>
    public void UpdateGunDates(int level, int NumofBull , int GunAttackNum , string GunName_ , float FiringRate_  , float zhuangdanshijian1

        ,int IsCanChuantou ,  int sandanzidanshuluang , int zuiduochuantou ,int VibrationCoefficient_ , bool IsHZuangdan = false)
    {


        GunAnimStr.Clear();

        GunAnimStr[AnimatorGun.daiji] = GunMag.Getinstance().gunAnim[0];
        GunAnimStr[AnimatorGun.kaiqiang001] = GunMag.Getinstance().gunAnim[1];
        GunAnimStr[AnimatorGun.huanzidan001] = GunMag.Getinstance().gunAnim[2];

        /* 枪的换弹结束调用方法*/
        if (IsHZuangdan)
        {
            // This path uses HandAnimation and the stats stored by an earlier call with
            // IsHZuangdan false, so that call must come first.
            PlayAnimatorGuns(AnimatorGun.huanzidan001);

            float time = HandAnimation[GunAnimStr[AnimatorGun.huanzidan001]].length; 
            GameFrameWork.Messenger.Broadcast("InPlayLogo", time);

            // The refill is delayed by the reload clip's length; until the callback runs,
            // NumberOfBullets keeps its old value.
            DOTween.Sequence().InsertCallback(time, () =>
            {
                IsLoading = false;
                NumberOfBullets = NumofBull;
    	        gamePanelMag.ShowBulletsNum(NumberOfBullets);
    	        // Setting the timer to a full interval lets the first shot after a reload fire at
    	        // once.
    	        ShootingInterval = firingTime;

            });
            return;

        }
        /* 枪的第一次调用方法*/

        HandAnimation = GameObject.Find("PlayerCamera/sj_shoubi_pre").GetComponent<Animation>();
        PlayAnimatorGuns(AnimatorGun.daiji);
        IsLoading = false;

        levelOfGuns = level;
        NumberOfBullets = NumofBull;
        AttackNum = GunAttackNum;
        GunName = GunName_;
        // The table gives shots per second, which is turned into seconds per shot. Example: 4
        // gives FiringRate 0.25, so at most one shot every 0.25 s.
        FiringRate = 1 / FiringRate_;
        firingTime = FiringRate;
        ZhuangDnashijian = zhuangdanshijian1;
        IsSanbdan = false;
        isSniperRifle = false;

        // In mode 1 Shoot casts snadanZidanshuliaang rays per trigger pull. In mode 2 the same
        // count caps how many targets one penetrating shot can damage. Any other value leaves a
        // single ray with no penetration.
        if (IsCanChuantou == 1)
        {
            IsSanbdan = true;
            snadanZidanshuliaang = sandanzidanshuluang;
            sandanchauntou = zuiduochuantou;
        }
        if (IsCanChuantou == 2)
        {
            isSniperRifle = true;
            snadanZidanshuliaang = sandanzidanshuluang;
        }
        // Starting at 0 makes the first shot of a newly equipped gun wait one full fire interval.
        ShootingInterval = 0;
        VibrationCoefficient = VibrationCoefficient_;

        gamePanelMag.ShowBulletsNum(NumberOfBullets);
        // Per-gun values from the gun table: the damage multiplier beyond range, the range itself,
        // and the aim-cone scale used by ShootNow and IsInRange.
        RangeAttenuation = float.Parse(DateManager.GetInstance.SomeGunsSomeDate(level,(int)DateManager.TagOgGunDate.RangeAttenuation));
        attenuationDistance = float.Parse(DateManager.GetInstance.SomeGunsSomeDate(level,(int)DateManager.TagOgGunDate.AttackDistance));
        AttackRangeScaling = float.Parse(DateManager.GetInstance.SomeGunsSomeDate(level, (int)DateManager.TagOgGunDate.AttackRangeScaling));

    }

    public void ShowPanel()
    {
        gamePanelMag.PanelInit(NumberOfBullets , BloodNum/2 , LevelOfGame);
        gamePanelMag.ShowEnemy(false);
    }

    public void OverPanel()
    {
        gamePanelMag.DesToryEnemyIcon();
    }

    

    /// <summary>
    /// Runs for each "ShootEventPoint" broadcast, which ShootEvent sends every frame while the
    /// sight is pressed and ready.
    /// </summary>
    private void OnShootPoint()
    {
        if (!canBeControlled)
        {
            return;
        }

        /* 射击判断 */
        if (NumberOfBullets > 0)
        {
            IsCnashoot = true;
        }
        else if(IsCnashoot)
        {
            // Reached once when the clip first runs dry; later calls fall through to the return
            // below because IsCnashoot is now false.
            IsCnashoot = false;
            gamePanelMag.ChangeCartridgeClip();
            return;
            
        }
        /* 换弹判断*/
        if (!IsCnashoot || IsLoading)
        {
            return;
        }



        if (Input.GetMouseButton(0))
        {

			if(GameFrameWork.UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel")==1)
			{
				GameFrameWork.Messenger.Broadcast("StopMoveTweenJiaocheng");
			}
			
            // ShootNow is checked first, so with no monster inside the aim cone the trigger does
            // nothing while the timer keeps running.
            if (ShootNow() && ShootingInterval >= firingTime)
            {
				ShootingInterval = 0;
                Shoot();
				
            }
        }
        else
        {   
            
            // With the trigger released, the gun model returns to daiji once its current clip,
            // named by gunAnim, is at least 98% through.
            if (GunAnim && GunAnim[gunAnim])
            {
                if (GunAnim[gunAnim].normalizedTime >= 0.98f || string.IsNullOrEmpty(gunAnim))
                {
                    PlayAnimatorGuns(AnimatorGun.daiji);
                }
            }
           
        }
        
        
    }

    void Update()
    {
        ShootingInterval += Time.deltaTime;

        #region 怪物提示逻辑
        if (!canBeControlled)
        {
            return;
        }

        var monsterDic = BaseMonoInstance<MonsterManager>.Instance.monsterDic;
        int closeCount = 0;
        bool isLargeMonster = false;

        foreach (var monster in monsterDic.Values)
        {
            // Compares squared distances. Example: a configured 10 gives mTipsDis 100, so a
            // monster 9 units from the camera (81) counts as close.
            if ((monster.mTran.position - cameraObject.transform.position).sqrMagnitude < mTipsDis)
            {
                closeCount++;
            }
                        

            // Any monster whose IsBoss entry is not "0" turns on the boss warning, whatever its
            // distance.
            if (LevelOfGameDate.Getinstan().getValueWithEnemy(monster.resID, LevelOfGameDate.EnemyHorDate.IsBoss) != "0")
            {
                isLargeMonster = true;
            }
        }
        if (closeCount >= mTipsCount)
        {
            gamePanelMag.PlaySeq12();
        }
        else
        {
            gamePanelMag.StopSeq12();
        }
        if (isLargeMonster || closeCount >= mLargeMonster)
        {
            gamePanelMag.PlaySeqBoss();
        }
        else
        {
            gamePanelMag.StopSeqBoss();
        }
        #endregion

    }

    public void GameOver( bool isSuccess = false)
    {
        canBeControlled = false;
		gameScripts.isSuccessfui = isSuccess;
		gameScripts.IsGameOver = true;
		GameFrameWork.UIManager.GetInstance().ShowUIForms("GameOver", "uilayer_1");
		SoundManager.Instance.PlayAudioOnce(120065, null, 1);
    }



    public void Shoot()
    {
        // Ammo is spent once per trigger pull, not once per pellet; when IsInfiniteAmmo(false)
        // returns true the count is left unchanged.
        if (!gameScripts.IsInfiniteAmmo(false))
        {
            NumberOfBullets--;
        }
		GunMag.Getinstance().ShootGun_();
		if(!GameFrameWork.UserFileData.GetInstance().GetBoolForKey("Shock"))
		{
            SDKManager.Instance.Vibrate(VibrationCoefficient);
        }
        gamePanelMag.ShowBulletsNum(NumberOfBullets);
		int shootnum=1;
		
		if(IsSanbdan)
		{
			shootnum=snadanZidanshuliaang;
		}
        gameScripts.PlayGunFireFlower();
		PlayAnimatorGuns(AnimatorGun.kaiqiang001);
		recoil.Houzuo();
        for (int i = 0; i < shootnum; i++)
        {
        
			
			Vector3 cameraPosition = cameraObject.transform.position;
        	Vector3 direction = cameraObject.transform.forward;
            // The first ray always follows the camera and the others are turned by random Euler
            // angles. Random.Range with int bounds excludes the upper bound, so x falls in -10..9.
            if (i!=0)
            {
                float x1 = UnityEngine.Random.Range(-10, 10);
                float y1 = UnityEngine.Random.Range(-4, 4);
                float z1 = UnityEngine.Random.Range(-6, 6);
                direction = Quaternion.Euler(cameraObject.transform.forward.x + x1, cameraObject.transform.forward.y + y1,
                        cameraObject.transform.forward.z + z1) *
                    cameraObject.transform.forward;


            }
            ray = new Ray(cameraPosition, direction);
            if (i==1)
            {
                rayone = direction * 350;
            }
            else if (i==2)
            {
                raytwo = direction * 350;
            }
			
			hitData.result = UnityEngine.Physics.Raycast(ray, out rayCastHit, 1000);
			
			// Hit fields are cleared before each ray so that a miss does not carry over the
			// previous pellet's target.
			hitData.position = Vector3.zero;							                    //  命中点
			hitData.distance = 0;									                    //  命中距离
			hitData.gameObject = null;								                    //  命中对象

	        if (hitData.result)									                        //  判断是否命中对象
	        {
				
				muzzlePosition = qiangKOu.position;
	            hitData.position = rayCastHit.point;
	            hitData.distance = (hitData.position - muzzlePosition).magnitude;
	            hitData.gameObject = rayCastHit.collider.gameObject;
	            gamePanelMag.ChangeFront();
	            // Each rifle hit starts a fresh penetration count and a new list of colliders to
	            // hide.
	            if (isSniperRifle)
	            {
	                penetrateNumNow = 0;
	                BoxCollider = new List<GameObject>();
	            }
                if (hitData.gameObject.tag == "Enemy")
                    {
                        AttackOther();
                    }
				
			}

        }
        // Colliders that SniperRifle switched off to let the ray pass are switched back on after
        // all rays of the shot.
        if (isSniperRifle && BoxCollider != null)
        {
            foreach (var hidden in BoxCollider)
            {
                if (hidden)
                {
                    hidden.SetActive(true);
                }
            }
        }
       
	}

    /// <summary>
    /// Applies monster damage to the doubled health value; the hit is ignored when GetCanByAttack
    /// returns true.
    /// </summary>
    public void HitByEnemy(int num)
    {
        if (gameScripts.GetCanByAttack())
        {
            return;
        }
        BloodNum -= num;
        // At exactly 0 both branches run, so GameOver fires and the hit is still shown; below 0
        // only GameOver runs.
        if (BloodNum <= 0)
        {
            GameOver();
        }
        if (BloodNum >= 0)
        {
            gamePanelMag.ByAttack(num);
        }
    }

    #region 计算距离
    private float attenuationDistance;
    private string gunAnim;
    #endregion

    #region 计算击中目标
    /// <summary>
    /// Applies damage for the hit stored in hitData. The monster is found from the collider's
    /// parent upward, and the hit effect is chosen by collider and model names. For the rifle, the
    /// hit collider is queued and SniperRifle recasts to reach the next target.
    /// </summary>
    public void AttackOther()
    {
        Transform boxColliderTran = hitData.gameObject.transform;
        MonsterCharacter monster =hitData.gameObject.transform.parent.GetComponentInParent<MonsterCharacter>();
        int damage = 0;
        bool isAttenu = false;
        if (attenuationDistance < Vector3.Distance(boxColliderTran.position,transform.position))
        {
            isAttenu = true;
        }


        if (boxColliderTran.name == "Head")  //头部击杀
        {
            if (monster && monster.resID == "20114")
            {
                Instantiate(FactoryManager.assetFactory.EffectNotInstanceGet("Effect_maoxue_yellow"), hitData.position, hitData.gameObject.transform.rotation);
            }
            else
            {
                Instantiate(FactoryManager.assetFactory.EffectNotInstanceGet("Effect_maoxue"), hitData.position, hitData.gameObject.transform.rotation);
            }
            penetrateNumNow++;
            // Beyond attenuationDistance the falloff replaces the headshot multiplier instead of
            // stacking with it. Example: AttackNum 100 and multiplier 2 give 200 up close; with
            // RangeAttenuation 0.5 a far headshot deals 50.
            int multiple = int.Parse( ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.HeadBoomAttackMultiple));
            damage =  AttackNum * multiple;
            if (isAttenu)
            {
                damage =(int)(AttackNum *RangeAttenuation);
            }
			if(monster)
			{
            	monster.BeAttack(damage,true); 
			}
            if (isSniperRifle)
            {
                // Example with a cap of 3: the first and second hits recast through, and the third
                // hit stops the chain, so one shot damages at most three colliders.
                if (penetrateNumNow < snadanZidanshuliaang)
                {
                    BoxCollider.Add(boxColliderTran.gameObject);
                    SniperRifle();
                }
            }
            


            return;
        }

        // Shield hits only play an effect, with no damage, no penetration count and no recast.
        if (boxColliderTran.name == "shield")
        {
            Instantiate(FactoryManager.assetFactory.EffectNotInstanceGet("Effect_shouji_dun"), hitData.position, hitData.gameObject.transform.rotation);
            return;
        }
	  
        penetrateNumNow++;
        if (monster && monster.resID == "20114")
        {
            Instantiate(FactoryManager.assetFactory.EffectNotInstanceGet("Effect_maoxue_yellow"), hitData.position, hitData.gameObject.transform.rotation);
        }
        else if (boxColliderTran.parent.name == "FJ01_Bone000"|| boxColliderTran.GetComponentInParent<Animation>().transform.name == "sj_monster_zhadan_pre" || boxColliderTran.GetComponentInParent<Animation>().transform.name == "sj_monster_dilei_pre")
        {
            Instantiate(FactoryManager.assetFactory.EffectNotInstanceGet("Effect_shouji_dun"), hitData.position, hitData.gameObject.transform.rotation);
        }
        else
        {
            Instantiate(FactoryManager.assetFactory.EffectNotInstanceGet("Effect_maoxue_02"), hitData.position, hitData.gameObject.transform.rotation);
        }
        damage = AttackNum;
        if (isAttenu)
        {
            damage = (int)(AttackNum * RangeAttenuation);
        }
		if(monster)
		{
        	monster.BeAttack(damage, false); 
		}
        if (isSniperRifle)
        {
            if (penetrateNumNow < snadanZidanshuliaang)
            {
                BoxCollider.Add(boxColliderTran.gameObject);
                SniperRifle();
            }
        }
    }
    #endregion

    #region

    public void isHeadKill(bool isHead)
    {
        if (isHead)
        {
            ContinuousBurst++;
            gamePanelMag.HeadshotShow(ContinuousBurst);
        }
        else
        {
            ContinuousBurst = 0;
        }
    }
    #endregion


    #region  播放枪械 动画
	
	/// <summary>
	/// Plays the state's clip on HandAnimation and, if GunAnim has it, the clip named after the
	/// enum on GunAnim. It records that name in gunAnim for OnShootPoint.
	/// </summary>
	private void PlayAnimatorGuns(AnimatorGun animator)
	{
        float speed = 0;
        string handClip = GunAnimStr[animator];
        gunAnim = Enum.GetName(animator.GetType(), animator);
        Animation anim = HandAnimation;
        if (animator == AnimatorGun.kaiqiang001)
        {
            // The fire clip is sped up to fit one fire interval. Example: a 0.5 s clip with
            // FiringRate 0.25 plays at speed 2; Stop before Play restarts it on every shot.
            speed = anim[handClip].length/ FiringRate;
            anim[handClip].speed = speed;
            anim.Stop();
            anim.Play(handClip);



            if (GunAnim&&GunAnim[gunAnim])
            {
                GunAnim[gunAnim].speed = speed;
                GunAnim.Play(gunAnim);
            }
            
			return;
		}
		anim.Play(handClip);
        if (GunAnim && GunAnim[gunAnim])
            GunAnim.Play(gunAnim);

	}	
	public Animation GunAnim;
    #endregion

    #region 射击控制
    /// <summary>
    /// 判断是否可以射击
    /// </summary>
    /// <returns></returns>
    private bool ShootNow()
    {
        
        Vector3 direction = cameraObject.transform.forward;
        Vector3 cameraPos = cameraObject.transform.position;

        // True when the camera aim falls inside any monster's cone. The cone's half-angle is the
        // body-to-top angle times AttackRangeScaling, raised to the body-to-head angle if that is
        // larger. Example: top 5°, scaling 1.2 and head 4° give 6°, so aiming 5° off the body
        // centre passes.
        foreach (var target in BaseMonoInstance<MonsterManager>.Instance.monsterDic.Values)
        {
            Vector3 dirToBody = target.mTransBody.position - cameraPos;
            Vector3 dirToTop = target.E_top.position - cameraPos;
            float angleToBody = Vector3.Angle(dirToBody, direction);
            float angleToTop = Vector3.Angle(dirToBody, dirToTop);
            float angleToHead = 0;
            if (target.mTransHead != null)
            {
                Vector3 dirToHead = target.mTransHead.position - cameraPos;
                angleToHead = Vector3.Angle(dirToBody, dirToHead);
            }
            float bodyAngle = angleToTop * AttackRangeScaling;
            if (bodyAngle < angleToHead) bodyAngle = angleToHead;

            if (angleToBody < bodyAngle)
            {
                return true;
            }
        }

        return false;
    }
    
    private float AttackRangeScaling;

    float Max(Vector3 v)
    {
        return Mathf.Max(Mathf.Max(v.x, v.y), v.z);
    }
    /// <summary>
    /// Treats the collider as a sphere with radius equal to its largest size over 1.5 and tests the
    /// aim against its angular radius. Example: size (3,1,1) at distance 2 gives radius 2 and
    /// atan(1) = 45°, scaled by AttackRangeScaling.
    /// </summary>
    bool IsInRange(BoxCollider target, Vector3 camDir, Vector3 camPos)
    {
        if (target == null)
        {
            return false;
        }
        float targetR = Max(target.size) / 1.5f;
        Vector3 targetDir = target.transform.position - camPos;
        float distance = targetDir.magnitude;
        distance = distance < 0.1f ? 0.1f : distance;
        float hAngle = Mathf.Atan(targetR / distance) * Mathf.Rad2Deg;
        if (Vector3.Angle(targetDir.normalized, camDir) > hAngle * AttackRangeScaling)
        {
            return false;
        }
        return  true;
    }
    
    #endregion

    List<GameObject> BoxCollider;
    
    private int penetrateNumNow;
    //穿透
    private void SniperRifle()
    {
        // Hiding the collider just hit lets the recast along the camera's forward axis reach
        // whatever lies behind it; AttackOther may call back here, which builds the chain.
        hitData.gameObject.SetActive(false);
        
        hitData.result = UnityEngine.Physics.Raycast(new Ray(cameraObject.transform.position , cameraObject.transform.forward), out rayCastHit, 1000);
        
        if (hitData.result)
        {
            hitData.position = rayCastHit.point;
            hitData.distance = (hitData.position - muzzlePosition).magnitude;
            hitData.gameObject = rayCastHit.collider.gameObject;
            if (hitData.gameObject.tag == "Enemy")
            {
                AttackOther();
            }
        }
    }

}
