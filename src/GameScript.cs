/*
 * Drives the switch between the menu and a play session. Awake registers two message handlers.
 * "GameScriptsAwake" seeds save data on first run, applies the sound settings and turns the scene
 * camera off. "GameScriptsStart" shows the main panel, finds the UI camera, gun rig and character
 * root, then broadcasts "NoviceGuide". StartPlayGame must come after "GameScriptsStart", because
 * it uses the gun rig found there. It enables the scene, builds the held gun and muzzle effect
 * once, and records gunType for PlayGunFireFlower. RestoreInitial undoes this and destroys the
 * gun, so the next StartPlayGame builds it again.
 */
using UnityEngine;
using GameFrameWork;


public class GameScript : MonoBehaviour {
    public static GameScript Instance;

    private PlayerMag Player;
    private SpawnMag spawnMag;
    public bool isSuccessfui;
    public bool IsGameOver;
    private bool IsCanByAttack;//可攻击，过场动画

    private Quaternion CameraRotate;
    private Transform CharacterAndEnemy;
    private GameObject GunGam;

    private Transform ShootGunGameParent;
    private bool InfiniteAmmo;

    /// <summary>
    /// 枪口的火烟
    /// </summary>
    private ParticleSystem GunFireFlower;

    private GameObject GunFire;

    public Camera ScenesCamera;
    public bool mIsInScene;
    private Camera Uicamera;
    private Camera GunCamera;
    public Transform mTran;
    public bool IsLoadingFinish;
    private Transform Qiangkou;
    private void Awake()
    {
        // Instance points at whichever GameScript ran Awake most recently.
        Instance = this;
        UIManager.GetInstance().ShowUIForms("LoadIngPanel", "uilayer_1");

        //资源加载完加载事件 
        Messenger.AddListener("GameScriptsAwake", () =>
        {
            // IsLoadingFinish becomes true only when this message arrives.
            IsLoadingFinish = true;
            //下载资源，初始化工厂
            AssetBundleManager.GetInstance();
            //不自动休眠
            Screen.sleepTimeout = -1;
            //缓存这个相机
            mTran = transform;
            //找到场景相机组件，并且关闭
            ScenesCamera = gameObject.GetComponent<Camera>();
            // The scene camera stays disabled until StartPlayGame, and RestoreInitial disables it
            // again.
            ScenesCamera.enabled = false;
            //进入游戏 没有  
            mIsInScene = false;
            //初始化游戏
            FirstPlayGame();
            //音效管理器，
            SoundEffectsMag();
            //场景相机的角度
            CameraRotate = transform.rotation;
            //开始音乐管理器
            StartViseoMag();
        }
           );

        //资源加载玩触发的事情
        Messenger.AddListener("GameScriptsStart", () =>
        {
            //开启游戏
            Opengame();

            Uicamera = GameObject.FindGameObjectWithTag("_TagUICamera").GetComponent<Camera>();
            ShootGunGameParent = GameObject.FindGameObjectWithTag("GunCamera").transform;
            CharacterAndEnemy = GameObject.Find("Character").transform;
            ShootGunGameParent.gameObject.SetActive(false);
            // Child index 2 is activated while its parent is inactive, so it only becomes visible
            // once StartPlayGame activates ShootGunGameParent.
            ShootGunGameParent.GetChild(2).gameObject.SetActive(true);
            GunCamera = ShootGunGameParent.GetComponent<Camera>();
            // NoviceGuideScripts listens for this message and opens the guide panel.
            Messenger.Broadcast("NoviceGuide");
        }
        );
    }

    /// <summary>
    /// 改变，是否可以被攻击
    /// </summary>
    /// <param name="Iscan"></param>
    public void SetBool(bool Iscan)
    {
        // Callers set this flag, and GetCanByAttack reports it. Nothing else in this class reads
        // it.
        IsCanByAttack = Iscan;
    }
    /// <summary>
    /// 是否可以被攻击
    /// </summary>
    /// <returns></returns>
    public bool GetCanByAttack()
    {
        return IsCanByAttack;
    }

    /// <summary>
    /// 改变和获取是否，无情子弹
    /// </summary>
    /// <param name="isSet"></param>
    /// <returns></returns>
    public bool IsInfiniteAmmo(bool isSet = true)
    {
        // Called with the default argument, this flips the flag: false becomes true and the call
        // returns true. IsInfiniteAmmo(false) only reads the flag.
        if (isSet)
        {
            if (InfiniteAmmo)
            {
                InfiniteAmmo = false;
            }
            else
            {
                InfiniteAmmo = true;
            }
        }
        return InfiniteAmmo;
    }

    /// <summary>
    /// 以后游戏面板
    /// </summary>
    void Opengame()
    {
        int RecordNum = UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel");
        // Runs from the start handler and again from RestoreInitial whenever a session ends.
        UIManager.GetInstance().ShowUIForms("MainSynthesis", "uilayer_1");//开始面板显示
    }

    /// <summary>
    ///  开始按钮开始游戏
    /// </summary>
    public void StartPlayGame()
    {
        //无限子弹关闭
        InfiniteAmmo = false;
        //场景开启
        ScenesCamera.enabled = true;
        //进入游戏 没有  
        mIsInScene = true;
        //枪同步打开
        ShootGunGameParent.gameObject.SetActive(true);
        //游戏开启，为假    公用式样，游戏结束已经作废
        IsGameOver = false;
        //如果不存在玩家
        if (!Player)
        {
            //玩家初始介入
            Player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMag>();
        }
        //玩家管理器中，玩家重新设置变量
        PlayerMag.Instance.InitPlayerTran();
        //游戏界面显示
        UIManager.GetInstance().ShowUIForms("GamePanel", "uilayer_1");
        //开始游戏开启，参数改变  将游戏状态，修改会场景
        Player.StartGameStartControlled();

        //枪械管理器，父物体MAX重新生成
        GunMag.Getinstance().init();
        // The equipped gun id. FirstPlayGame seeds it to 1 on first launch.
        int Weaponryid = UserFileData.GetInstance().GetIntForKey("useingGun");
        // After RestoreInitial destroys GunGam, Unity's overloaded bool check treats the destroyed
        // object as false. The gun and effect are therefore rebuilt on the next start.
        if (!GunGam)
        {
			// Two lookups: the gun id gives a Model id from DateManager, and that id gives the
			// Name column of the model table.
			string nameofCSV = ModelCsvDate.Getinstance().ValueGet(DateManager.GetInstance.SomeGunsSomeDate(Weaponryid, (int)DateManager.TagOgGunDate.Model), ModelCsvDate.TagOfCSV.Name);//找到枪械模型的名称
            // gunType is only refreshed here. int.Parse throws if the GunType cell is not a whole
            // number.
            gunType = int.Parse(DateManager.GetInstance.SomeGunsSomeDate(Weaponryid, (int)DateManager.TagOgGunDate.GunType));


            GunGam = FactoryManager.assetFactory.GunsLoad(nameofCSV);
            GunFire = FactoryManager.assetFactory.EffectGet("Effect_qiangkou_01");
            GunFireFlower = GunFire.GetComponentInChildren<ParticleSystem>();
            Player.GunAnim = GunGam.GetComponent<Animation>();

            // The muzzle effect attaches to the named muzzle child if the model has one, and to
            // the gun root otherwise. Either way it is destroyed together with GunGam.
            Qiangkou = GunGam.transform.Find("DM_wuqi_pistol/E_wq");
            if (Qiangkou)
            {
				GunFire.transform.parent = Qiangkou;
            }
            else
            {
                GunFire.transform.parent = (GunGam.transform);
            }
            GunGam.transform.parent = ShootGunGameParent.Find("sj_shoubi_pre/Bip01/Bip01 Prop1/DM_R_Hand");
            // Both local positions are set to zero after reparenting, so the gun sits on the hand
            // bone and the effect sits on its new parent.
            GunFire.transform.localPosition = GunGam.transform.localPosition = Vector3.zero;
            // Stopped at once so the muzzle smoke appears only when PlayGunFireFlower fires.
            GunFireFlower.Stop();

            GunFire.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

            // Models without an Animation component get a -90 degree X rotation. Animated models
            // keep a zero rotation.
            if (!GunGam.GetComponent<Animation>())
            {
                GunGam.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 0));
            }
            else
            {
                GunGam.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
        }

        GunGam.SetActive(true);//激活枪模型
        // Applies the stored gun id on every start, whether the gun was just built or reused.
        GunMag.Getinstance().SetLevel(Weaponryid, false);

        //游戏中面板显示
        Player.ShowPanel();

    }


    /// <summary>
    /// 开枪，枪口烟雾
    /// </summary>
    public void PlayGunFireFlower()
    {
        GunFire.SetActive(true);
        // Simulate(0) uses Unity's default restart, which resets the system. Play then starts it
        // from the beginning, so quick repeated shots each restart the smoke.
        GunFireFlower.Simulate(0);
        GunFireFlower.Play();
        // Only gun types 1 and 2 publish the muzzle's screen position. Z is zeroed so listeners
        // get a flat screen point.
        if (gunType == 1 || gunType == 2)
        {
            Vector3 screenGunVector =    GunCamera.WorldToScreenPoint(GunFire.transform.position);
            screenGunVector.z = 0;
            Messenger.Broadcast<Vector3>("GunShoot", screenGunVector);
        }
    }
    /// <summary>
    /// Holds the value from the last gun build and is read by PlayGunFireFlower.
    /// </summary>
    private int gunType;
    /// <summary>
    ///   复位初始化，改变玩家的参数，把场景，再一次关闭了，枪械在这里激活，枪械在战斗里生成了
    /// </summary>
    public void RestoreInitial()
    {
        // The "GameOver" message goes out before any scene state is torn down.
        Messenger.Broadcast("GameOver");
        //关闭场景
        ScenesCamera.enabled = false;
        //进入游戏 没有  
        mIsInScene = false;
        //枪关闭
        ShootGunGameParent.gameObject.SetActive(false);//想初始场景返回，这里需要关闭枪械。
        //游戏为真
        IsGameOver = true;
        // This static flag is cleared for every PlayerMag. StartGameStartControlled is called on
        // the next start.
        PlayerMag.canBeControlled = false;

        //场景的相机角度，变回初始角度
        transform.rotation = CameraRotate;

        //场景中所有怪物，摧毁组件，然后死亡(主要是怕过场动画中死亡动画播放，打断过场动画)
        foreach (Monster MonsterS in CharacterAndEnemy.GetComponentsInChildren<Monster>())
        {
            MonsterS.GoDied(true);

        }

        UIManager.GetInstance().CloseUIForms("GamePanel");//关闭游戏界面
        UIManager.GetInstance().CloseUIForms("GameOver");//关闭结束界面
        UIManager.GetInstance().CloseUIForms("ByAttack");//关闭受击获得界面

        Opengame();//以后游戏
        // Destroying the gun also removes the muzzle effect parented beneath it. This is what
        // makes the next StartPlayGame rebuild both.
        Destroy(GunGam);//删除枪械职分
        // Unity runs this unload asynchronously and frees only assets with no remaining
        // references.
        Resources.UnloadUnusedAssets();//只能内存
        Player.OverPanel();//游戏玩家血量面板关闭

    }
    /// <summary>
    /// 初进游戏
    /// </summary>
    void FirstPlayGame()
    {
        StatisticalEvents.GetInstance();
        // Runs only while the "FirstGame" flag is unset. The flag is set first, so later launches
        // skip the seeding.
        if (!UserFileData.GetInstance().GetBoolForKey("FirstGame"))
        {
            UserFileData.GetInstance().SetBoolForKey("FirstGame", true);
            UserFileData.GetInstance().SetIntForKey("RecordOfGeneralModel", 1);
            UserFileData.GetInstance().SetStringForKey("AlredyBuy", "1_0_0_0_0_0_0_0_0_0_0_0");//注意枪械的数量，一般不会改变
            // Stored as the raw config text. It is an empty string if the StartCoin id is missing
            // from the table.
            UserFileData.GetInstance().SetStringForKey("CoinNumNow", ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.StartCoin));
            UserFileData.GetInstance().SetStringForKey("DiamondsNumNow", "0");
            UserFileData.GetInstance().SetStringForKey("ReturnPerSecond", "0");
            UserFileData.GetInstance().SetIntForKey("useingGun", 1);
            UserFileData.GetInstance().SetIntForKey("MaxGunNow", 1);
            UserFileData.GetInstance().SetIntForKey("PhysicalStrength", 30);
            UserFileData.GetInstance().SetIntForKey("AlredyLockMap", 2);
            StatisticalEvents.GetInstance().SetUserLevel(1);
        }

        // Runs on every launch, not only the first one.
        EveryDayReward();
    }
    /// <summary>
    /// 初始化游戏状态，是否开启音效
    /// </summary>
    void SoundEffectsMag()
    {

        // The saved flag is inverted: true turns sound effects off.
        if (UserFileData.GetInstance().GetBoolForKey("SoundEffects"))
        {
            SoundManager.Instance.SetSoundActive(false);
        }
        else
        {
            SoundManager.Instance.SetSoundActive(true);
        }

    }

    /// <summary>
    /// Sets music from "SoundValue", where true means off. It then repeats the sound-effects step
    /// of SoundEffectsMag.
    /// </summary>
    void StartViseoMag()
    {

        if (UserFileData.GetInstance().GetBoolForKey("SoundValue"))
        {
            SoundManager.Instance.SetMusicActive(false);
        }
        else
        {
            SoundManager.Instance.SetMusicActive(true);
        }

        if (UserFileData.GetInstance().GetBoolForKey("SoundEffects"))
        {
            SoundManager.Instance.SetSoundActive(false);
        }
        else
        {
            SoundManager.Instance.SetSoundActive(true);
        }
    }

    void EveryDayReward()
    {
        // The key contains the current day from TimeMag. A new day produces a new key, so the
        // block below runs once per distinct day value.
        string EveryDayRewardString = TimeMag.GetInstance.ThisTimeDay() + "_EveryDayReward";
        if (!UserFileData.GetInstance().GetBoolForKey(EveryDayRewardString))
        {
            // Parsed before the flag is set, so a missing or non-numeric config value throws and
            // leaves the day unmarked.
            int RewardNum = int.Parse(ConfigXlsDate.Getinstan().ValueOfID("50060"));
            UserFileData.GetInstance().SetBoolForKey(EveryDayRewardString, true);
            // Overwrites any remaining count with the configured amount. It does not add to it.
            UserFileData.GetInstance().SetIntForKey("EveryDayRewardTime", RewardNum);
        }

    }
}
