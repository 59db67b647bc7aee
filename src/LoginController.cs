/*
 * Starts a login through a static Java method and handles its string reply. SendWxLogin passes a
 * GameObject name and a method name as the reply target; LoginCallBack parses the reply and either
 * starts the game scripts or shows a tip.
 */
using GameFrameWork;
using UnityEngine;
using UnityEngine.UI;

public class LoginController : Singleton<LoginController>
{
    public void SendWxLogin() {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.bytedance.android.UnionApplication");//jar包中的类
            // Any exception from creating or calling the Java class is caught and shown as a
            // failure tip.
            jc.CallStatic("openWechatLogin", "LoadIngPanel(Clone)", "LoginCallBack");
        }
        catch (System.Exception ex) {
            Debug.Log("微信授权异常："+ex.Message);
            UIManager.GetInstance().ShowUIForms("TipsPanel", "uilayer_1");
            TipMag.Instance.ShowText("微信授权失败");
        }
    }

    /// <summary>
    /// Expects exactly code;text. For example 0;ok starts the game, -1;denied shows denied, and
    /// 0;a;b splits into three parts and gets the generic failure tip.
    /// </summary>
    public void LoginCallBack(string msg) {
        Debug.Log(  msg);
        if (msg!=null&&msg!=""&&msg.Contains(";"))
        {
            string[] arr = msg.Split(';');
            if (arr!=null&&arr.Length==2)
            {
                switch (arr[0])
                {
                    case "-1":
                    case "-2":
                        UIManager.GetInstance().ShowUIForms("TipsPanel", "uilayer_1");
                        TipMag.Instance.ShowText(arr[1]);
                        break;
                    case "0":
                        // Awake is broadcast before Start, so listeners initialise in that order,
                        // and both run before the loading panel closes.
                        Messenger.Broadcast("GameScriptsAwake");
                        Messenger.Broadcast("GameScriptsStart");
                        UIManager.GetInstance().CloseUIForms("LoadIngPanel");
                        LoadPanelMag.BgGam.SetActive(false);
                        break;
                    default:
                        UIManager.GetInstance().ShowUIForms("TipsPanel", "uilayer_1");
                        TipMag.Instance.ShowText("授权失败");
                        break;
                }
            }
            else
            {
                UIManager.GetInstance().ShowUIForms("TipsPanel", "uilayer_1");
                TipMag.Instance.ShowText("微信授权失败");
            }
        }
        else
        {
            UIManager.GetInstance().ShowUIForms("TipsPanel", "uilayer_1");
            TipMag.Instance.ShowText("微信授权失败");
        }

    }
}
