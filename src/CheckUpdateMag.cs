/*
 * Runs the startup update check: it compares a remote CSV manifest of resource files with a local
 * copy, downloads changed files, then either downloads a new APK or runs Lua scripts from an asset
 * bundle. Display starts CheckDllVersion, which builds the download list; LoadDll downloads each
 * entry and records it through ReplaceSave; both end in DownLoadApp when the stored APK version
 * differs from the server's, otherwise in ShowOPenScreenAD. Manifest columns are id, relative
 * path, hash, size and URL; the row with id 10003 carries the app version in column 2 and the APK
 * URL in column 4.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using XLua;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameFrameWork;
using DG.Tweening;
using System;

public class CheckUpdateMag : BaseUIForm
{

    string dllVersionName = "DllVersion.csv";
    public string OnLineVersionName = "OnLineVersionName.csv";
    public Slider SliderSpeed;
    public Text StateText;

    LuaEnv _luaEnv;
    string localDllBase;
    WaitForEndOfFrame waitFrame;
    AndroidJavaClass javaClass;

    string dllFileName = "Assembly-CSharp.dll";
    string UrlRoot = "https://cdn.gamestudio.example/smallGame/resources/DllVersion.csv";
    string DllVersionNum = "1.0";
    float mProgress;
    string remoteDllVerson;
    /// <summary>
    /// Local manifest rows; stays null when the local CSV file does not exist, which makes every
    /// online row count as new.
    /// </summary>
    List<string[]> LocalCsv;
    List<string[]> OnlineCsv;
    /// <summary>
    /// Rows to fetch; it can end up being the same list object as OnlineCsv.
    /// </summary>
    List<string[]> WaitForDownLoad;

    string path;
    string localDllVersionPath;
    private const string IS_FIRST_IN = "IsFirstIn";
    private const string APK_VERSION = "APK_Version";
    public string server_version;
    public static CheckUpdateMag Instance;
    public string url;
    /// <summary>
    /// Installed APK version as last recorded; defaults to 1.01, the same value Awake seeds on
    /// first run.
    /// </summary>
    public static string LocalVersion{
        get
        {
            return PlayerPrefs.GetString(APK_VERSION,"1.01");
        }
    }
    void Awake()
    {
        Instance = this;
        // First run only: seeds the stored APK version so that IsNeedInstall has a baseline.
        if (PlayerPrefs.GetInt(IS_FIRST_IN, 0) == 0)
        {

            PlayerPrefs.SetString(APK_VERSION, "1.01");
            PlayerPrefs.SetInt(IS_FIRST_IN, 1);
        }

        CurrentUIType.UIForms_Type = UIFormType.Fixed;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UI_IsCanBack = true;

        StateText = GameTool.GetTheChildComponent<Text>(gameObject,"State");
        _luaEnv = new LuaEnv();
        SetUI();
    }
    /// <summary>
    /// Plain string comparison, so 1.1 and 1.10 differ. server_version is null when the manifest
    /// has no 10003 row, and that also counts as needing an install.
    /// </summary>
    bool IsNeedInstall
    {
        get
        {
            
            if (LocalVersion != server_version)
            {
    
                return true;
            }
            return false;
        }
    }
    void SetUI()
    {

        SliderSpeed = GameTool.GetTheChildComponent<Slider>(gameObject,"SpeedSlider");
        StateText = GameTool.GetTheChildComponent<Text>(gameObject,"State");

    }
    /// <summary>
    /// waitFrame and localDllBase are set before the coroutine starts because CheckDllVersion and
    /// LoadDll both use them.
    /// </summary>
    public override void Display()
    {
        base.Display();
        waitFrame = new WaitForEndOfFrame();
        localDllBase = Application.persistentDataPath + "/";
        StartCoroutine(CheckDllVersion());
    }
    IEnumerator CheckDllVersion()
    {
        yield return waitFrame;

        localDllVersionPath = localDllBase + "localFile/" + dllVersionName;
        // On first run creates the folder and an empty local manifest file; the file is created
        // only when the folder itself is missing.
        if (!Directory.Exists(localDllBase + "localFile"))
        {
            Directory.CreateDirectory(localDllBase + "localFile");
            File.Create(localDllVersionPath).Close();
        }

        if (File.Exists(localDllVersionPath))
        {
            LocalCsv = CSVDemo.SaveRead.ReadCSVWithFile(localDllVersionPath);
        }
        yield return waitFrame;
        // The download is polled at each end of frame; a failure shows a message and stops here,
        // so neither the install nor the Lua step is reached.
        WWW www = new WWW(UrlRoot + "?");
        WaitForDownLoad = new List<string[]>();
        while (true)
        {
            if (www.isDone)
            {
                Debug.Log("下载成功");
                break;
            }
            yield return waitFrame;
        }
        if (!string.IsNullOrEmpty(www.error))
        {
            StateText.text = "下载文件失败";
            yield break;
        }

        try
        {
            path = Application.persistentDataPath + "/" + OnLineVersionName;
            // A failed write is only logged; the parse below then reads whatever is at path.
            File.WriteAllBytes(path, www.bytes);
        }
        catch (System.Exception)
        {
            Debug.Log("****diaoanzhuoshibai****");
        }
       

       OnlineCsv = CSVDemo.SaveRead.ReadCSVWithFile(path);


        //整理需要的资源包
        foreach (var item in OnlineCsv)
        {
            string id = item[0];
            if (id=="10003")
            {
                continue;
            }
            if (LocalCsv != null)
            {
                int tempInt;
                if (!string.IsNullOrEmpty(id) && int.TryParse(id, out tempInt))
                {
                    string md5 = item[2];
                    string[] localItem = ArrayStr(id);
                    //判断是否有此id
                    if (localItem != null)
                    {
                        if (!md5.Equals(localItem[2]))
                        {

                            WaitForDownLoad.Add(item);
                        }
                    }
                    else
                    {
                        WaitForDownLoad.Add(item);
                    }
                }
            }
            else
            {

                // Without a local manifest the whole online list is queued as is, including any
                // non-numeric rows and row 10003.
                WaitForDownLoad = OnlineCsv;
                break;
            }
        }
        server_version = Getversion("10003", 2);
        url = Getversion("10003", 4);

        // The Lua step runs only when nothing needs downloading and the APK version matches;
        // otherwise LoadDll runs and makes the same choice at its end.
        if (WaitForDownLoad.Count == 0 && !IsNeedInstall)
        {
            SliderSpeed.value = 1;
            StateText.text = "已是最新版本";
            yield return waitFrame;
            StartCoroutine(ShowOPenScreenAD());
        }
        else
        {
            StartCoroutine(LoadDll(WaitForDownLoad));
        }
    }

    /// <summary>
    /// Linear search of LocalCsv for the first row with the given id; returns null when none
    /// matches.
    /// </summary>
    string[] ArrayStr(string id)
    {
        string[] Item = null;
        foreach (string[] item in LocalCsv)
        {
            if (item[0] == id)
            {
                Item = item;
                break;
            }
        }
        return Item;
    }

    IEnumerator LoadDll(List<string[]> WaitForDownLoad)
    {
        int SizeUpdateDate=0;
        float SpeedUpateDate = 0;
        yield return waitFrame;
        int tempInt;


        // Sums column 3 of the numeric-id rows as the progress total; int.Parse throws if that
        // column is not an integer.
        foreach (string[] item in WaitForDownLoad)
        {
            if (int.TryParse(item[0], out tempInt))
            {
                SizeUpdateDate += int.Parse(item[3]);
            }
        }
        StateText.text = "资源更新中";
        foreach (string[] item in WaitForDownLoad)
        {
            string loadUrl = null;
            // Rows with fewer than five columns have no URL and are only recorded, not downloaded.
            if (item.Length > 4)
            {
                loadUrl = item[4];
            }
            if (int.TryParse(item[0], out tempInt) && !string.IsNullOrEmpty(loadUrl))
            {
                string localDllPath = localDllBase + item[1];
                WWW www = new WWW(loadUrl + "?");
                if (!string.IsNullOrEmpty(www.error))
                {
                    StateText.text = "资源文件下载失败";
                    print("加载" + item[1] + "失败");
                    yield break;
                }
                while (true)
                {
                    if (www.isDone)
                    {
                        yield return waitFrame;
                        if (string.IsNullOrEmpty(www.error))
                        {
                            // The row is recorded in the local manifest as soon as its download
                            // succeeds, before the file is written below.
                            ReplaceSave(item);
                        }
                        // Progress adds whole kilobytes (integer division) and divides by the
                        // column 3 total, so sizes there are in kilobytes. Example: a total of
                        // 2048 and a first file of 1,048,576 bytes give 1024 / 2048 = 0.5.
                        SliderSpeed.value =( SpeedUpateDate += www.bytesDownloaded /1024)/ SizeUpdateDate;
                        break;
                    }
                    yield return waitFrame;
                }
                if (!string.IsNullOrEmpty(www.error))
                {
                    yield break;
                }
                // The old file is removed and the new bytes are written to localDllBase plus the
                // row's column 1 path.
                if (File.Exists(localDllPath))
                {
                    File.Delete(localDllPath);
                }
                if (!Directory.Exists(localDllBase))
                {
                    Directory.CreateDirectory(localDllBase);
                }
                File.WriteAllBytes(localDllPath, www.bytes);
            }
            else if (string.IsNullOrEmpty(loadUrl))
            {
                // Rows without a URL are recorded without a download; rows with a URL but a
                // non-numeric id are skipped entirely.
                ReplaceSave(item);
            }
        }
        SliderSpeed.value = 1;
        StateText.text = "资源更新完成";
        if (IsNeedInstall)
        {
            StartCoroutine(DownLoadApp(url, "/cat.apk"));
        }
        else
        {
            StartCoroutine(ShowOPenScreenAD());
        }
    }
    /// <summary>
    /// 只保留最新版所需的素材文件的信息类
    /// </summary>
    void ReplaceSave(string[] Item)
    {
        // Replaces the row with the same id or appends it, then rewrites the whole local manifest
        // on every call. Fields are joined with commas without quoting, so they must not contain
        // commas.
        if (LocalCsv == null)
        {
            LocalCsv = new List<string[]>();
        }
        bool Save = false;
        for (int i = 0; i < LocalCsv.Count; i++)
        {
            if (LocalCsv[i][0] == Item[0])
            {
                LocalCsv[i] = Item;
                Save = true;
                break;
            }
        }
        if (!Save)
        {
            LocalCsv.Add(Item);
            Save = true;
        }
        //存储
        {
            StreamWriter Re = new StreamWriter(localDllVersionPath, false, Encoding.Default);
            foreach (var Item2 in LocalCsv)
            {
                Re.WriteLine(string.Join(",", Item2));
            }
            Re.Flush();
            Re.Close();
        }
    }
    /// <summary>
    /// Loads every asset of the Lua bundle as a TextAsset and runs it in _luaEnv under the chunk
    /// name chunk, in the order GetAllAssetNames returns; when the bundle file is absent it only
    /// waits one second.
    /// </summary>
    IEnumerator ShowOPenScreenAD()
    {
        //加载lua

        string path = Application.persistentDataPath + "/luascripts.unity.assetbundle";
        if (File.Exists(path))
        {
            AssetBundle assetBundle = AssetBundle.LoadFromFile(path);

            string[] assetnames = assetBundle.GetAllAssetNames();
            for (int i = 0; i < assetnames.Length; i++)
            {
                TextAsset luaScriptsAsset = assetBundle.LoadAsset(assetnames[i]) as TextAsset;
                _luaEnv.DoString(luaScriptsAsset.text, "chunk", null);
            }
        }
        yield return new WaitForSeconds(1);
    }
    private void OnDestroy()
    {
        // Releases the Lua environment created in Awake.
        _luaEnv.Dispose();
    }
    /// <summary>
    /// Returns column indexe of the last row whose id matches, or null when no row matches.
    /// </summary>
    string Getversion(string Id, int indexe)
    {
        string version = null;
        foreach (string[] item in OnlineCsv)
        {
            if (item[0] == Id)
            {
                version = item[indexe];
            }
        }
        return version;
    }

   /// <summary>
   /// Reports progress through Instance, the last object that ran Awake. On success the server
   /// version is stored as installed before the APK is written or installed, so the next check no
   /// longer asks for an install.
   /// </summary>
   public IEnumerator DownLoadApp(string url, string inpath)
    {
        WWW www = new WWW(url);

        while (true)
        {
            Instance.SliderSpeed.value = www.progress;
            Instance.StateText.text = "正在下载最新版本";
            if (www.isDone)
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    PlayerPrefs.SetString(APK_VERSION, Instance.server_version);
                }
                break;
            }
            yield return null;
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("error:" + www.error);
            yield break;
        }

        try
        {
          

            // Writes the APK under persistentDataPath and calls InstallApk on the current activity
            // directly; the using blocks release the Java references.
            string apkPath = Application.persistentDataPath + inpath;
            File.WriteAllBytes(apkPath, www.bytes);
            using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject _aJavaObject = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    _aJavaObject.Call("InstallApk", apkPath);
                }
            }

        }
        catch (Exception e)
        {
            Debug.Log("*****************diaoanzhuoshibai");
            Debug.Log(e);
        }
    }

}
