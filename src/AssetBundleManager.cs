/*
 * Loads Unity AssetBundles by file name, trying the copy under persistentDataPath/Data/ first and
 * the one under streamingAssetsPath/Data/ second. It caches their sprites, audio clips and prefabs
 * in one dictionary per kind, keyed by asset name. The AbLoad* methods and AfterLoad fill those
 * caches and record each opened bundle in mAssetBundles until UnloadAssetBundle releases them. The
 * lookup methods read only the dictionaries: some return the cached asset and some return a fresh
 * Instantiate clone. LocalAssetFactory forwards every call to the singleton, and FactoryManager
 * hands out one lazily created LocalAssetFactory as the shared access point.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#region AssetBundle加载器类
/// <summary>
/// AssetBundle加载器
/// </summary>
public class AssetBundleManager
{
    #region 加载数据
    /// <summary>
    /// Caches filled by the load methods below. Dictionary.Add throws ArgumentException on a
    /// repeated key, so that happens if the same bundle is loaded twice, or if two bundles feeding
    /// one cache (scence and scence_2, for example) hold an asset with the same name.
    /// </summary>
    private Dictionary<string, Sprite> mUISprites = new Dictionary<string, Sprite>();
    private Dictionary<string, Sprite> mGunSprite = new Dictionary<string, Sprite>();
    private Dictionary<string, AudioClip> mAudio = new Dictionary<string, AudioClip>();
    private Dictionary<string, GameObject> mScenceGam = new Dictionary<string, GameObject>();
    private Dictionary<string, GameObject> mMonsters = new Dictionary<string, GameObject>();
    private Dictionary<string, GameObject> mGunsLoad = new Dictionary<string, GameObject>();
    private Dictionary<string, GameObject> mEffectGet = new Dictionary<string, GameObject>();
    /// <summary>
    /// Bundles opened but not yet unloaded; UnloadAssetBundle empties it.
    /// </summary>
    private List<AssetBundle> mAssetBundles = new List<AssetBundle>();
    private static AssetBundleManager _instance;
    /// <summary>
    /// Gate for AfterLoad: AfterLoad runs only while this is true and clears it before loading, so
    /// each time the flag is set allows exactly one pass.
    /// </summary>
    public bool IsCanAfterLoad;
    #endregion
    /// <summary>
    /// 单例
    /// </summary>
    public static AssetBundleManager GetInstance()
    {
        // A plain class, not a MonoBehaviour, created on the first call and kept in the static
        // field from then on.
        if (_instance == null)
        {
            _instance = new AssetBundleManager();
        }
        return _instance;
    }

    /// <summary>
    /// Static initialisers, read when the type is first used; LoadAssetBundle tries PathURL before
    /// InnerURL.
    /// </summary>
    readonly static string PathURL = Application.persistentDataPath + "/Data/";
    readonly static string InnerURL = Application.streamingAssetsPath + "/Data/";

    /// <summary>
    /// 释放assetbundle
    /// </summary>
    public void UnloadAssetBundle()
    {
        while (mAssetBundles.Count > 0)
        {
            // Unload(false) frees the bundle's own data but keeps the assets already loaded from
            // it, so the cached dictionaries stay usable afterwards. Removing index 0 on each pass
            // empties the list from front to back.
            mAssetBundles[0].Unload(false);
            mAssetBundles.RemoveAt(0);
        }
    }

    public void AfterLoad()
    {
        if (!IsCanAfterLoad)
            return;
        IsCanAfterLoad = false;
        //scence_2
        AssetBundle assetbundle = LoadAssetBundle("scence_2");
        mAssetBundles.Add(assetbundle);
        // GetAllAssetNames gives full asset paths. Only .prefab entries are loaded, and each is
        // keyed by its file name without folder or extension, so "assets/x/room.prefab" becomes
        // "room".
        string[] assetnames = assetbundle.GetAllAssetNames();
        for (int i = 0; i < assetnames.Length; i++)
        {
            if (assetnames[i].EndsWith(".prefab"))
            {
                mScenceGam.Add(Path.GetFileNameWithoutExtension(assetnames[i]), assetbundle.LoadAsset<GameObject>(assetnames[i]));
            }
        }

        //怪物加载
        AssetBundle assetbundleMonster = LoadAssetBundle("sj_monster_2");
        mAssetBundles.Add(assetbundleMonster);
        // Here and in the other LoadAllAssets loops, the key is the object's own name, not its
        // path.
        GameObject[] allAssetsMonsters = assetbundleMonster.LoadAllAssets<GameObject>();
        for (int i = 0; i < allAssetsMonsters.Length; i++)
        {
            mMonsters.Add(allAssetsMonsters[i].name, allAssetsMonsters[i]);
        }


        //枪械modle
        AssetBundle assetbundleGun = LoadAssetBundle("weapon_2");
        mAssetBundles.Add(assetbundleGun);
        GameObject[] allAssetGuns = assetbundleGun.LoadAllAssets<GameObject>();
        for (int i = 0; i < allAssetGuns.Length; i++)
        {
            mGunsLoad.Add(allAssetGuns[i].name, allAssetGuns[i]);
        }
        // Releases every bundle in mAssetBundles, including any left open by earlier AbLoad*
        // calls, not only the three opened here; assets already cached stay in the dictionaries.
        UnloadAssetBundle();
    }

    public void AbLoadAudio()
    {
        // Unlike AfterLoad, each AbLoad* method leaves its bundle open in mAssetBundles until
        // UnloadAssetBundle is called.
        AssetBundle assetbundle = LoadAssetBundle("audio");
        mAssetBundles.Add(assetbundle);
        AudioClip[] allAssets = assetbundle.LoadAllAssets<AudioClip>();
        for (int i = 0; i < allAssets.Length; i++)
        {
            mAudio.Add(allAssets[i].name, allAssets[i]);
        }
    }
    public void AbLoadEffect()
    {
        //Effect
        AssetBundle assetbundle = LoadAssetBundle("effect");
        mAssetBundles.Add(assetbundle);
        GameObject[] allAssets = assetbundle.LoadAllAssets<GameObject>();
        for (int i = 0; i < allAssets.Length; i++)
        {
            mEffectGet.Add(allAssets[i].name, allAssets[i]);
        }
    }
    public void AbLoadmGunSprite()
    {
        //GunSprite
        AssetBundle assetbundle = LoadAssetBundle("gunsprites");
        mAssetBundles.Add(assetbundle);
        Sprite[] allAssets = assetbundle.LoadAllAssets<Sprite>();
        for (int i = 0; i < allAssets.Length; i++)
        {
            mGunSprite.Add(allAssets[i].name, allAssets[i]);
        }
    }
    public void AbLoadScence()
    {
        AssetBundle assetbundle = LoadAssetBundle("scence");
        mAssetBundles.Add(assetbundle);
        string[] assetnames = assetbundle.GetAllAssetNames();
        //场景加载
        for (int i = 0; i < assetnames.Length; i++)
        {
            if (assetnames[i].EndsWith(".prefab"))
            {
                mScenceGam.Add(Path.GetFileNameWithoutExtension(assetnames[i]), assetbundle.LoadAsset<GameObject>(assetnames[i]));
            }
        }
    }
    public void AbLoadSjMonster()
    {
        AssetBundle assetbundle = LoadAssetBundle("sj_monster");
        mAssetBundles.Add(assetbundle);
        GameObject[] allAssets = assetbundle.LoadAllAssets<GameObject>();
        for (int i = 0; i < allAssets.Length; i++)
        {
            mMonsters.Add(allAssets[i].name, allAssets[i]);
        }
    }
    public void AbLoadUiSprites()
    {
        AssetBundle assetbundle = LoadAssetBundle("uisprite");
        mAssetBundles.Add(assetbundle);
        Sprite[] allAssets = assetbundle.LoadAllAssets<Sprite>();
        for (int i = 0; i < allAssets.Length; i++)
        {
            mUISprites.Add(allAssets[i].name, allAssets[i]);
        }
    }
    public void AbLoadWeapon()
    {
        //枪械modle
        AssetBundle assetbundle = LoadAssetBundle("weapon");

        mAssetBundles.Add(assetbundle);
        GameObject[] allAssets = assetbundle.LoadAllAssets<GameObject>();
        for (int i = 0; i < allAssets.Length; i++)
        {
            mGunsLoad.Add(allAssets[i].name, allAssets[i]);
        }
    }
    /// <summary>
    /// 读取AssetBundle
    /// 先读取安装后数据 再读取安装前数据
    /// </summary>
    /// <param name="fileName">文件名称</param>
    /// <returns></returns>
    private AssetBundle LoadAssetBundle(string fileName)
    {
        AssetBundle assetbundle = null;
        // LoadFromFile returns null when the file is missing or unreadable, which triggers the
        // fallback. If both attempts fail, null is returned, and the caller's first call on it
        // throws NullReferenceException.
        assetbundle = AssetBundle.LoadFromFile(PathURL + fileName);
        if (assetbundle == null)
        {
            assetbundle = AssetBundle.LoadFromFile(InnerURL + fileName);
        }
        return assetbundle;
    }
    /// <summary>
    /// 加载任务资源
    /// </summary>
    /// <returns></returns>
    public Sprite LoadTaskSprite(string name)
    {
        // When the name contains a slash, only the second '/'-separated part is used:
        // "task/icon01" looks up "icon01", and "a/b/c" looks up "b". A name with no slash is used
        // as is.
        string[] strs = name.Split('/');
        if (strs.Length > 1)
        {
            name = strs[1];
        }
        Sprite sprite;
        // On a miss, TryGetValue leaves the out variable null, so this method, LoadSprite,
        // GetAudio, EnemyGameObj and EffectNotInstanceGet return null for unknown names instead of
        // throwing.
        mUISprites.TryGetValue(name, out sprite);


        return sprite;
    }
    /// <summary>
    /// 加载图片：
    /// </summary>
    /// <param name="name">名称</param>
    public Sprite LoadSprite(string name)
    {
        Sprite sprite;
        mGunSprite.TryGetValue(name, out sprite);
        return sprite;
    }
    /// <summary>
    /// 获取音频
    /// </summary>
    /// <param name="name">名称</param>
    public AudioClip GetAudio(string name)
    {
        AudioClip audioClip;
        mAudio.TryGetValue(name, out audioClip);

        return audioClip;
    }
    /// <summary>
    /// 加载敌人
    /// </summary>
    /// <param name="name">名称</param>
    public GameObject EnemyGameObj(string name)
    {
        GameObject gameObject;
        // Returns the cached prefab itself, not a clone, so any change made to the result alters
        // the shared asset.
        mMonsters.TryGetValue(name, out gameObject);

        return gameObject;
    }
    /// <summary>
    /// 加载枪械
    /// </summary>
    /// <param name="name">名称</param>
    /// <returns></returns>
    public GameObject GunsLoad(string name)
    {
        GameObject gameObject;
        mGunsLoad.TryGetValue(name, out gameObject);

        // On a miss, gameObject stays null and Instantiate throws ArgumentException instead of
        // returning null. On a hit, the clone's name gets "(Clone)" appended.
        return GameObject.Instantiate(gameObject);
    }
    /// <summary>
    /// 加载显示的枪械
    /// </summary>
    /// <param name="name">名称</param>
    /// <returns></returns>
    public GameObject ShowGunsLoad(string name)
    {
        GameObject gameObject;
        // The display variant is stored in the same cache under the name plus "_UI", so "gun01"
        // looks up "gun01_UI".
        mGunsLoad.TryGetValue(name + "_UI", out gameObject);

        return GameObject.Instantiate(gameObject);
    }

    /// <summary>
    /// 显示其他的
    /// </summary>
    /// <param name="name">名称</param>
    /// <returns></returns>
    public GameObject OtherGame(string name)
    {
        // Reads from a Resources folder, not from the bundles, so it works before any AbLoad*
        // call. The "as" cast yields null if the loaded asset is not a GameObject.
        UnityEngine.Object obj = Resources.Load(name);
        if (obj == null)
        {
            Debug.LogError("无法加载资源,路径:" + name);
            return null;
        }
        return GameObject.Instantiate(obj) as GameObject;
    }
    /// <summary>
    /// 加载特效
    /// </summary>
    /// <param name="name">名称</param>
    public GameObject EffectGet(string name)
    {
        GameObject gameObject;
        mEffectGet.TryGetValue(name, out gameObject);

        return GameObject.Instantiate(gameObject);
    }

    /// <summary>
    /// 获取位置的特效
    /// </summary>
    public GameObject EffectNotInstanceGet(string name)
    {
        GameObject gameObject;
        // Cached effect prefab with no cloning; null on a miss.
        mEffectGet.TryGetValue(name, out gameObject);

        return gameObject;
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="name">名称</param>
    public GameObject ScenceGame(string name)
    {
        // Logs every requested name, then behaves like GunsLoad: a miss makes Instantiate throw.
        Debug.Log(name);
        GameObject gameObject;
        mScenceGam.TryGetValue(name, out gameObject);

        return GameObject.Instantiate(gameObject);
    }
}
#endregion

#region 工厂
/// <summary>
/// AssetBundle加载器
/// </summary>
public class LocalAssetFactory : IAssetFactory
{
    /// <summary>
    /// 加载任务资源
    /// </summary>
    public Sprite LoadTaskSprite(string name)
    {
        // Every member of this class forwards to the one AssetBundleManager singleton, so all
        // callers share a single set of caches.
        return AssetBundleManager.GetInstance().LoadTaskSprite(name);
    }
    /// <summary>
    /// 加载图片：
    /// </summary>
    /// <param name="name">名称</param>
    public Sprite LoadSprite(string name)
    {
        return AssetBundleManager.GetInstance().LoadSprite(name);
    }
    /// <summary>
    /// 获取音频
    /// </summary>
    /// <param name="name">名称</param>
    public AudioClip GetAudio(string name)
    {
        return AssetBundleManager.GetInstance().GetAudio(name);
    }
    /// <summary>
    /// 加载敌人
    /// </summary>
    /// <param name="name">名称</param>
    public GameObject EnemyGameObj(string name)
    {
        return AssetBundleManager.GetInstance().EnemyGameObj(name);
    }
    /// <summary>
    /// 加载枪械
    /// </summary>
    /// <param name="name">名称</param>
    /// <returns></returns>
    public GameObject GunsLoad(string name)
    {
        return AssetBundleManager.GetInstance().GunsLoad(name);
    }
    /// <summary>
    /// 显示加载
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GameObject ShowGunsLoad(string name)
    {
        return AssetBundleManager.GetInstance().ShowGunsLoad(name);
    }
    /// <summary>
    /// 显示其他的
    /// </summary>
    /// <param name="name">名称</param>
    /// <returns></returns>
    public GameObject OtherGame(string name)
    {
        return AssetBundleManager.GetInstance().OtherGame(name);
    }
    /// <summary>
    /// 加载特效
    /// </summary>
    /// <param name="name">名称</param>
    public GameObject EffectGet(string name)
    {
        return AssetBundleManager.GetInstance().EffectGet(name);
    }
    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="name">名称</param>
    public GameObject ScenceGame(string name)
    {
        return AssetBundleManager.GetInstance().ScenceGame(name);
    }
    /// <summary>
    /// 获取位置的特效
    /// </summary>
    public GameObject EffectNotInstanceGet(string name) {
        return AssetBundleManager.GetInstance().EffectNotInstanceGet(name);
    }
}

/// <summary>
/// 工厂类
/// </summary>
public class FactoryManager
{
    //工厂集合
    private static IAssetFactory mAssetFactory;
    //资源加载工厂
    public static IAssetFactory assetFactory
    {
        get
        {
            // Created on the first read and reused after that, so every caller gets the same
            // LocalAssetFactory.
            if (mAssetFactory == null)
            {
                mAssetFactory = new LocalAssetFactory();
            }
            return mAssetFactory;
        }
    }
}
#endregion
