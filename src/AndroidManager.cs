/*
 * Bridges Unity to the current Android activity: Init fetches the activity once, CallMethod
 * invokes a Java method on it by name, and DownLoadApp fetches an APK and hands it to the
 * activity's InstallApk. Init must run before the other two, and CallMethod does nothing off
 * Android.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class AndroidManager : Singleton<AndroidManager>
{
    protected AndroidJavaObject _aJavaObject;
    public const bool ENABLE = true;
    #region 旧的方法给其他SDK调用 SDK
    /// <summary>
    /// 调用原生的方法
    /// </summary>
    public void CallMethod(string name, params object[] agrus)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (_aJavaObject == null)
            {
                Debug.LogError("android java object is null, current platform : " + Application.platform);
                return;
            }

            // An empty params array goes through the no-argument overload of Call.
            if (agrus.Length > 0)
            {
                _aJavaObject.Call(name, agrus);
            }
            else
            {
                _aJavaObject.Call(name);
            }
            Debug.Log("Call java method : " + name + " , agrus : " + agrus);
        }
    }

    public void Init()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            _aJavaObject = ajc.GetStatic<AndroidJavaObject>("currentActivity");
            if (_aJavaObject == null)
            {
                Debug.LogError("Can not fetch the android java object");
            }
        }
    }

    #endregion

    /// <summary>
    /// Polls the download once per frame; on error it logs and stops without writing anything.
    /// inpath is appended to persistentDataPath as is, so it needs a leading slash, as in /app.apk.
    /// Write and call failures are caught and logged.
    /// </summary>
    public IEnumerator DownLoadApp(string url, string inpath)
    {
        WWW www = new WWW(url);

        while (true)
        {
            if (www.isDone)
            {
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
            string apkPath = Application.persistentDataPath + inpath;

            System.IO.File.WriteAllBytes(apkPath, www.bytes);
            CallMethod("InstallApk", apkPath);
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
    }
}
