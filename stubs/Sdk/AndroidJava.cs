// Stand-in for Unity's AndroidJavaClass / AndroidJavaObject and the phone's Java side behind them,
// as called by src/AndroidTool.cs, src/AndroidManager.cs, src/CheckUpdateMag.cs and
// src/LoginController.cs. There is no JVM; a few Java classes are played here:
// - com.unity3d.player.UnityPlayer: static field currentActivity, an activity whose Vibrate and
//   InstallApk calls are logged with Debug.Log.
// - com.bytedance.android.UnionApplication: static openWechatLogin(objectName, methodName), the
//   WeChat sign-in; it answers a frame later (PlayerLoop.Post) with
//   GameObject.Find(objectName).SendMessage(methodName, "0;<openid>"), where the openid is a
//   WeChat-style 28-character id made from this machine's and user's names (the same each run).
// Any other class, method or field is logged and gives the default value.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string javaClass;

        internal AndroidJavaObject(string javaClass) { this.javaClass = javaClass; }

        public void Call(string methodName, params object[] args)
        {
            JavaSide.CallInstance(this, methodName, args ?? new object[0]);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public void CallStatic(string methodName, params object[] args)
        {
            JavaSide.CallStatic(javaClass, methodName, args ?? new object[0]);
        }

        public T GetStatic<T>(string fieldName)
        {
            object value = JavaSide.GetStatic(javaClass, fieldName);
            return value is T t ? t : default(T);
        }
    }

    // The Java classes the game talks to.
    internal static class JavaSide
    {
        const string UnityPlayer = "com.unity3d.player.UnityPlayer";
        const string UnityPlayerActivity = "com.unity3d.player.UnityPlayerActivity";
        const string UnionApplication = "com.bytedance.android.UnionApplication";

        internal static object GetStatic(string cls, string field)
        {
            if (cls == UnityPlayer && field == "currentActivity") return new AndroidJavaObject(UnityPlayerActivity);
            Debug.Log("[Java] unknown static field " + cls + "." + field);
            return null;
        }

        internal static void CallStatic(string cls, string method, object[] args)
        {
            if (cls == UnionApplication && method == "openWechatLogin" && args.Length == 2)
            {
                OpenWechatLogin(args[0] as string, args[1] as string);
                return;
            }
            Debug.Log("[Java] unknown static method " + cls + "." + method + "(" + Join(args) + ")");
        }

        internal static void CallInstance(AndroidJavaObject obj, string method, object[] args)
        {
            if (obj.javaClass == UnityPlayerActivity && (method == "Vibrate" || method == "InstallApk"))
            {
                Debug.Log("[Java] currentActivity." + method + "(" + Join(args) + ")");
                return;
            }
            Debug.Log("[Java] unknown method " + obj.javaClass + "." + method + "(" + Join(args) + ")");
        }

        // The WeChat sign-in: the user agrees, and the answer "0;<openid>" comes back next frame.
        static void OpenWechatLogin(string objectName, string methodName)
        {
            Debug.Log("[Java] UnionApplication.openWechatLogin(" + objectName + ", " + methodName + ")");
            string answer = "0;" + OpenId();
            PlayerLoop.Post(() =>
            {
                GameObject target = GameObject.Find(objectName);
                if (target == null) { Debug.LogError("[Java] openWechatLogin: no object " + objectName); return; }
                target.SendMessage(methodName, answer);
            });
        }

        // "o" and 27 URL-safe base64 characters of a hash of the machine and user names.
        internal static string OpenId()
        {
            byte[] hash;
            using (SHA256 sha = SHA256.Create())
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes("wechat-openid\n" + Environment.MachineName + "\n" + Environment.UserName));
            string b64 = Convert.ToBase64String(hash).Replace('+', '-').Replace('/', '_').TrimEnd('=');
            return "o" + b64.Substring(0, 27);
        }

        static string Join(object[] args)
        {
            string[] parts = new string[args.Length];
            for (int i = 0; i < args.Length; i++) parts[i] = args[i] == null ? "null" : args[i].ToString();
            return string.Join(", ", parts);
        }
    }
}
