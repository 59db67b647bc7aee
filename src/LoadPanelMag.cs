/*
 * Drives a loading panel with two jobs. On display, it loads asset bundle groups one per frame,
 * advancing a fill bar, then shows a login button. It also holds a resource-update chain started
 * by Init. Init reads a local "name,version" list and the server's list, and queues every server
 * entry that is missing locally or has a different value. It downloads those files one at a time
 * into the persistent Data folder and rewrites the local list after each file. After a pass on
 * version.txt the chain switches VERSION_FILE to version2.txt and runs once more, with
 * diyigewenjian keeping the first pass's queue size.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using GameFrameWork;
using System.Text;
using UnityEngine.Events;
using UnityEngine.Networking;

public class LoadPanelMag : BaseUIForm 
{
    /// <summary>
    /// Not constant: DownLoadRes reassigns it to "version2.txt", and several branches compare
    /// against that value to tell which pass is running.
    /// </summary>
    private string VERSION_FILE = "version.txt";
    private string SERVER_RES_URL = "https://res.example/smallGame/gamev1/";
    private string LOCAL_RES_PATH;
    private string LOCAL_VERSION_PATH;

    private Dictionary<string, string> localVersion;
    /// <summary>
    /// Parsed server manifest; CompareVersion reads it, and UpdateLocalVersion copies each
    /// downloaded entry's value from it.
    /// </summary>
    private Dictionary<string, string> serverVerasion;
    /// <summary>
    /// Download queue, consumed from the front by DownLoadRes.
    /// </summary>
    private List<string> needDownLoadRes;
    private bool IsUpdate = false;

    private Image SliderValue;
    private Text ListFiles;

    private int NeedUpdateNum;
    private int AlredyUpdateNum;

    /// <summary>
    /// Queue size from the version.txt pass, kept through the version2.txt pass to decide which
    /// completion branch runs.
    /// </summary>
    private int diyigewenjian;

    private GameObject _slider;
    public static GameObject BgGam;

    private Button _wxLogin;

    private void Awake()
    {
        //本窗体的类型：弹出框类型[意味着：弹出框窗体在默认情况下，会降低上一个"普通窗体"的透明度]
        CurrentUIType.UIForms_Type = UIFormType.PopUp;//弹出类型
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;//普通类型
        CurrentUIType.UI_IsCanBack = true;
        localVersion = new Dictionary<string, string>();
        serverVerasion = new Dictionary<string, string>();
        needDownLoadRes = new List<string>();
        SliderValue = GameTool.GetTheChildComponent<Image>(gameObject, "SliderValue");
        ListFiles = GameTool.GetTheChildComponent<Text>(gameObject, "ListFiles");
        BgGam = GameTool.GetTheChildComponent<Image>(gameObject, "Bg").gameObject;
        _slider = GameTool.GetTheChildComponent<Image>(gameObject, "SliderBg").gameObject;

        _wxLogin = GameTool.GetTheChildComponent<Button>(gameObject, "WxLogin");
        _wxLogin.onClick.AddListener(() =>
        {
            Singleton<LoginController>.Instance.SendWxLogin();
        });

        // Downloaded resources live under Data/, while the version files sit directly in
        // persistentDataPath.
        LOCAL_RES_PATH = Application.persistentDataPath + "/Data/";
        LOCAL_VERSION_PATH = Application.persistentDataPath + "/";
    }

    public override void Display()
    {
        base.Display();
       
        BgGam.SetActive(true);
        StartCoroutine(WaitComplated());
    }

    /// <summary>
    /// Eight steps of 0.125 take the fill from 0 to exactly 1.0, with one frame yielded between
    /// groups so the bar can redraw.
    /// </summary>
    private IEnumerator WaitComplated()
    {
        ListFiles.text = "疯狂加载资源...";
        SliderValue.fillAmount = 0.0f;
        yield return new WaitForSeconds(0.2f);
        float step = 0.125f;
        AssetBundleManager.GetInstance().AbLoadAudio();
        SliderValue.fillAmount += step;
        yield return null;
        AssetBundleManager.GetInstance().AbLoadEffect();
        SliderValue.fillAmount += step;
        yield return null;
        AssetBundleManager.GetInstance().AbLoadmGunSprite();
       SliderValue.fillAmount += step;
        yield return null;
        AssetBundleManager.GetInstance().AbLoadScence();
        SliderValue.fillAmount += step;
        yield return null;
        AssetBundleManager.GetInstance().AbLoadSjMonster();
        SliderValue.fillAmount += step;
        yield return null;
        AssetBundleManager.GetInstance().AbLoadUiSprites();
        SliderValue.fillAmount += step;
        yield return null;
        AssetBundleManager.GetInstance().AbLoadWeapon();
        SliderValue.fillAmount += step;
        yield return null;
        // The flag is set before AfterLoad, which suggests AfterLoad checks it.
        AssetBundleManager.GetInstance().IsCanAfterLoad = true;
        AssetBundleManager.GetInstance().AfterLoad();
        SliderValue.fillAmount += step;
        yield return null;
        // The bar is hidden and the login button shown only once every group has been loaded.
        _slider.SetActive(false);
        _wxLogin.gameObject.SetActive(true);
    }

    private void Init()
    {
        //初始化进度条
        ListFiles.text = "检查资源";
        SliderValue.fillAmount = 1.0f;
        //如果文件不存在就创建
        if (!File.Exists(LOCAL_VERSION_PATH + VERSION_FILE))
        {
            File.Create(LOCAL_VERSION_PATH + VERSION_FILE).Close();
        }

        if (!Directory.Exists(LOCAL_RES_PATH))
        {
            Directory.CreateDirectory(LOCAL_RES_PATH);
        }
        string url = "file://" + LOCAL_VERSION_PATH + VERSION_FILE;
        // The server list is fetched only inside the local callback, so both dictionaries are
        // filled before CompareVersion and DownLoadRes run.
        StartCoroutine(DownLoadFile(url, (UnityWebRequest localversion) =>
        {
            StoreVersionFile(localversion.downloadHandler.text, localVersion);
            StartCoroutine(DownLoadFile(SERVER_RES_URL + VERSION_FILE, (UnityWebRequest serverversion) =>
            {
                StoreVersionFile(serverversion.downloadHandler.text, serverVerasion);
                CompareVersion();
                DownLoadRes();
            }));
        }));

    }

    private IEnumerator DownLoadFile(string url, HandleFinishDownload handle)
    {
        // The request is disposed when the using block ends, so the handler must read
        // downloadHandler data synchronously, as every caller here does.
        using (UnityWebRequest request = UnityWebRequest.Get(url))
        {
            request.SendWebRequest();
            //根据进度显示
            while (!request.isDone)
            {
                SliderValue.fillAmount = request.downloadProgress;
                // Yields one frame per poll; while it runs, the shared fill bar follows this
                // request's progress.
                yield return 1;
            }

            if (request.error != null)
            {
                // Throwing ends the coroutine, so the handler never runs and the update chain
                // stops at this file.
                throw new System.Exception("UnityWebRequest download had an error: " + request.error);
            }

            if (request.isDone)
            {
                handle(request);
            }
        }

    }

    /// <summary>
    /// Each line must be "name,version". For example, "a.ab,3\nb.ab,5\n" yields two entries, and
    /// the empty trailing line is skipped because it splits into one part.
    /// </summary>
    private void StoreVersionFile(string content, Dictionary<string, string> version)
    {
        if (content == null || content.Length == 0)
        {
            return;
        }
        string[] versions = content.Split('\n');
        foreach (string v in versions)
        {
            string[] nameAtualVersion = v.Split(',');
            if (nameAtualVersion != null && nameAtualVersion.Length == 2)
            {
                // Add throws on a name that appears twice in one manifest.
                version.Add(nameAtualVersion[0], nameAtualVersion[1]);
            }
        }

    }

    /// <summary>
    /// Only server keys are checked, so entries present only locally stay untouched. For example,
    /// local {a:1} and server {a:2,b:1} queue [a, b].
    /// </summary>
    private void CompareVersion()
    {
        foreach (KeyValuePair<string, string> item in serverVerasion)
        {
            //先判断是否含有这个资源的key
            if (!localVersion.ContainsKey(item.Key))
            {
                needDownLoadRes.Add(item.Key);
            }
            else
            {
                string currentValue;
                localVersion.TryGetValue(item.Key, out currentValue);
                if (!currentValue.Equals(item.Value))
                {
                    needDownLoadRes.Add(item.Key);
                }
            }
        }
        if (VERSION_FILE != "version2.txt")
        {
            // Recorded only on the version.txt pass, so the second pass cannot overwrite it.
            diyigewenjian = needDownLoadRes.Count;
        }
        
            NeedUpdateNum = needDownLoadRes.Count;
        if (needDownLoadRes.Count > 0)
        {
            IsUpdate = true;
        }
        else
        {
            IsUpdate = false;
            if (diyigewenjian != 0)
            {
                ListFiles.text = "已是最新版本";
                return;
            }
            else
            {
                if(VERSION_FILE == "version2.txt")
                {
                    ListFiles.text = "已是最新版本";
                }
            }

        }
        
    }

    /// <summary>
    /// The whole local manifest is rewritten after every file, so an interrupted run keeps the
    /// versions of files already saved.
    /// </summary>
    private void UpdateLocalVersion(string fileName = "")
    {
        if (IsUpdate)
        {
            string versionValue;
            serverVerasion.TryGetValue(fileName, out versionValue);
            localVersion[fileName] = versionValue;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> item in localVersion)
            {
                sb.Append(item.Key).Append(",").Append(item.Value).Append("\n");
            }
            // FileMode.Create truncates the existing file before the new contents are written.
            FileStream fileStream = new FileStream(LOCAL_VERSION_PATH + VERSION_FILE, FileMode.Create);
            byte[] data = Encoding.UTF8.GetBytes(sb.ToString());
            fileStream.Write(data, 0, data.Length);
            fileStream.Flush();
            fileStream.Close();

        }
    }

    /// <summary>
    /// Runs the queue recursively: each download's callback calls this method again until the queue
    /// is empty.
    /// </summary>
    private void DownLoadRes()
    {
        //已经全部下载资源
        if (needDownLoadRes.Count == 0)
        {
            // After 0.5 s, either the version2.txt pass finishes, or the first pass resets its
            // counters and restarts Init on version2.txt.
            DOTween.Sequence().InsertCallback(0.5f, () =>
                {
                if(VERSION_FILE == "version2.txt")
                {
                        UIManager.GetInstance().CloseUIForms("LoadIngPanel");
                        // A version.txt pass with zero downloads leaves this at 0, so the scripts
                        // are started here, at the end of the second pass.
                        if (diyigewenjian == 0)
                        {
                            ListFiles.text = "加载资源完成";
                            BgGam.SetActive(false);
                            AssetBundleManager.GetInstance().IsCanAfterLoad = true;
                            AssetBundleManager.GetInstance().AfterLoad();
                            Messenger.Broadcast("GameScriptsAwake");
                            Messenger.Broadcast("GameScriptsStart");
                        }
                        else
                        {
                            AssetBundleManager.GetInstance().IsCanAfterLoad = true;
                        }
                    }else
                    {
                        localVersion.Clear();
                        serverVerasion.Clear();
                        AlredyUpdateNum = 0;
                        VERSION_FILE = "version2.txt";
                        Init();
                    }
                });
            // When the first pass did download files, the start broadcasts fire at once instead of
            // waiting for the second pass.
            if (VERSION_FILE != "version2.txt" && diyigewenjian != 0)
            {
                ListFiles.text = "加载资源完成";
                BgGam.SetActive(false);
                Messenger.Broadcast("GameScriptsAwake");
                Messenger.Broadcast("GameScriptsStart");
            }
            
            
            return;
        }
        //更新进度
        ListFiles.text = AlredyUpdateNum + "/" + NeedUpdateNum;
        string fileName = needDownLoadRes[0];
        needDownLoadRes.RemoveAt(0);//已经下载过的就删除
        // A name that resolves outside Data/ is dropped from the queue without downloading, and
        // the next entry is processed.
        if (!IsInsideResPath(LOCAL_RES_PATH + fileName))
        {
            DownLoadRes();
            return;
        }
        StartCoroutine(DownLoadFile(SERVER_RES_URL + fileName, (UnityWebRequest request) =>
        {
            AlredyUpdateNum++;
            // The file is written before the manifest entry, so a version is recorded only after
            // its data is on disk.
            ReplaceLocalResources(fileName, request.downloadHandler.data);
            UpdateLocalVersion(fileName);
            DownLoadRes();
        }));

    }

    private void ReplaceLocalResources(string filename, byte[] data)
    {
        string path = LOCAL_RES_PATH + filename;
        if (!IsInsideResPath(path))
        {
            return;
        }
        if (!File.Exists(path))
        {
            // Creates any subfolders named in the file name, for example Data/ui/icons.ab needs
            // Data/ui.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Create(path).Close();
        }
        FileStream fileStream = new FileStream(path, FileMode.Create);
        fileStream.Write(data, 0, data.Length);
        fileStream.Flush();
        fileStream.Close();

    }

    /// <summary>
    /// Compares fully resolved paths, so "../x" under "/p/Data/" becomes "/p/x" and is rejected.
    /// The base path itself is also rejected, because the length must be strictly greater.
    /// </summary>
    private bool IsInsideResPath(string path)
    {
        string basePath = Path.GetFullPath(LOCAL_RES_PATH);
        if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            basePath += Path.DirectorySeparatorChar;
        }
        string fullPath = Path.GetFullPath(path);
        return fullPath.Length > basePath.Length && fullPath.StartsWith(basePath, StringComparison.Ordinal);
    }

    /// <summary>
    /// Callback type that DownLoadFile calls with the finished, error-free request.
    /// </summary>
    public delegate void HandleFinishDownload(UnityWebRequest request);
}
