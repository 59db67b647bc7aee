/*
 * Writes the app's warnings, asserts, errors and exceptions to a text log file, one line each,
 * through a single lazily created object that survives scene loads. The first read of Instacne
 * creates that object. Its Awake hooks Unity's log event, makes the log folder and replaces any
 * earlier log with a new file. Each message is written and flushed under a lock that OnDestroy
 * also takes before closing the writer. Exception messages are also collected once each.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;


public class ApplicationLog : MonoBehaviour
{
    private object lockObj = new object();

    private static ApplicationLog instance;

    public static ApplicationLog Instacne
    {
        get
        {
            if (instance == null)
            {
                // AddComponent runs Awake at once, so the log file is already open when this
                // getter returns.
                instance = new GameObject("ApplicationLog").AddComponent<ApplicationLog>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    private static string FileSavePath
    {
        get
        {
            string filePath = Application.persistentDataPath + "/Log";
            // Any other platform logs under persistentDataPath, as the phones do.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                filePath = Application.persistentDataPath + "/Log";
            }
            else if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                filePath = Application.dataPath + "/Log";
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            {
                // In the editor dataPath ends in the project's Assets folder, so /proj/Assets
                // becomes /proj/ plus Log, giving /proj/Log beside Assets rather than inside it.
                filePath = (Application.dataPath).Replace("Assets", "") + "Log";
            }
            return filePath;
        }
    }

    public static string LogFilePath
    {
        get
        {
            return FileSavePath + "/LogFile.txt";
        }
    }

    private StreamWriter mStreamWrite = null;

    void Awake()
    {
        InitBugly();
        if (!Directory.Exists(FileSavePath))
        {
            Directory.CreateDirectory(FileSavePath);
        }
        // Deleting first means each run starts a new file; the append flag below then only appends
        // to that fresh file.
        if (File.Exists(LogFilePath))
        {
            File.Delete(LogFilePath);
        }
        mStreamWrite = new StreamWriter(LogFilePath, true, System.Text.Encoding.UTF8);
    }

    void InitBugly()
    {
        Application.logMessageReceived += MyLogCallback;
    }

    void OnDestroy()
    {
        lock (lockObj)
        {
            mStreamWrite.Close();
            mStreamWrite.Dispose();
            mStreamWrite = null;
        }
    }

    List<string> ExceptionGroup = new List<string>();

    void MyLogCallback(string condition, string stackTrace, LogType type)
    {
        if (!Application.isPlaying)
            return;
        // The writer is null after OnDestroy, so messages logged during teardown never touch a
        // closed stream.
        if (mStreamWrite == null)
            return;
        lock (lockObj)
        {
            string line = "";
            if (type == LogType.Error || type == LogType.Exception)
            {
                // Errors and exceptions get the stack trace on the lines after the message, e.g.
                // an exception "boom" becomes "[MM_dd HH:mm:ss]Exception:  boom" followed by its
                // trace.
                line = string.Format("[{2}]{1}:  {0}    \n{3}", condition, type.ToString(), DateTime.Now.ToString("MM_dd HH:mm:ss"), stackTrace);
            }
            else
            {
                line = string.Format("[{2}]{1}:  {0}   ", condition, type.ToString(), DateTime.Now.ToString("MM_dd HH:mm:ss"));
            }
            // Plain Log messages are formatted but then dropped, so only warnings, asserts, errors
            // and exceptions reach the file.
            if (type == LogType.Log)
                return;

            mStreamWrite.WriteLine(line);
            // Flushing each line keeps the file current even if the process ends without
            // OnDestroy.
            mStreamWrite.Flush();

            // ExceptionGroup keeps each distinct exception message once, in first-seen order.
            if (type == LogType.Exception && !ExceptionGroup.Contains(condition))
            {
                ExceptionGroup.Add(condition);
            }
        }

    }

    string GetFileLine()
    {
        System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
        string temp = "";
        if (st != null)
        {

            for (int i = -10; i < 100; i++)
            {
                System.Diagnostics.StackFrame sf = st.GetFrame(i);
                if (sf != null)
                {
                    string t = string.Format("{2}  {0}({1})", sf.GetFileName(), sf.GetFileLineNumber(), i);
                    t = GetScriptFileName(t);
                    temp = temp + t + "\n";
                }
            }
        }
        return temp;
    }

    string GetScriptFileName(string strFileLine)
    {
        if (strFileLine == null || strFileLine == "")
            return "";
        else
        {
            strFileLine = strFileLine.Replace("\\", "/");
            int index = strFileLine.IndexOf("/Scripts/");
            return strFileLine.Substring(index + 1, strFileLine.Length - index - 1);
        }
    }

}
