/*
 * Wraps the ByteDance.Union rewarded-video SDK behind a lazily created singleton that holds one ad
 * at a time, shows it and pays out the reward. LoadRewardAd asks the SDK for an ad, and the nested
 * load listener stores it in rewardAd and attaches the interaction and download listeners.
 * ShowRewardAd plays the stored ad and keeps the caller's callback. The interaction listener sets
 * iscomplete when the video ends and calls OnShowRewardComplete when the ad closes; that method
 * pays out only if iscomplete is set, disposes the ad and requests the next one. The callbacks
 * also write a status text into information.
 */
using ByteDance.Union;
using GameFrameWork;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ADSSdkManager
{
    private static ADSSdkManager instance;
    /// <summary>
    /// Lazily creates the single manager; each listener keeps a reference to the instance that
    /// created it, so all ad state lives on this object.
    /// </summary>
    public static ADSSdkManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ADSSdkManager();
            }

            return instance;
        }
    }

    //广告参数--------
    public string information;//信息

    /// <summary>
    /// Created on first use through the AdNative property and reused for every load.
    /// </summary>
    private AdNative adNative;
    /// <summary>
    /// Holds the loaded ad from load until close; while it is set an ad is ready, and LoadRewardAd
    /// refuses to request another.
    /// </summary>
    private RewardVideoAd rewardAd;
    /// <summary>
    /// Set only when an ad is actually shown, and cleared before it is invoked so that a repeated
    /// close cannot pay twice.
    /// </summary>
    private Action finishCallBack;

    private AdOrientation screenType;


    /// <summary>
    /// Reset on every ShowRewardAd and set by OnVideoComplete; the reward is paid only if it is
    /// true when the ad closes, so closing early gives nothing.
    /// </summary>
    private bool iscomplete;

    private string CodeID = "YOUR_REWARD_VIDEO_CODE_ID";

    /// <summary>
    /// Returns a fixed user ID that is sent with every ad request.
    /// </summary>
    private string UserID
    {
        get
        {
            return "User0121";
        }
    }

    private AdNative AdNative
    {
        get
        {
            if (adNative == null)
            {
                adNative = SDK.CreateAdNative();
            }
            return adNative;
        }
    }

    /// <summary>
    /// Starts an asynchronous load whose result arrives in RewardVideoAdListener, not as a return
    /// value. OnShowRewardComplete calls it again after each close, which works only because
    /// rewardAd is cleared first.
    /// </summary>
    public void LoadRewardAd()
    {
        if (rewardAd != null)
        {
            Debug.LogError("广告已经加载");
            information = "广告已经加载";
            return;
        }
        // The reward name and the amount of 3 go to the SDK with the request; what the game
        // actually grants is whatever finishCallBack does.
        AdSlot adSlot = new AdSlot.Builder()
                    .SetCodeId(CodeID)
                    .SetSupportDeepLink(true)
                    .SetImageAcceptedSize(1080, 1920)
                    .SetRewardName("金币") // 奖励的名称
                    .SetRewardAmount(3)     //奖励的数量
                    .SetUserID(UserID)//用户id,必传参数
                    .SetMediaExtra("media_extra")  //附加参数，可选
                    .SetOrientation(screenType)//必填参数，期望视频的播放方向：AD_VERTICAL 或 AD_HORIZONTAL
                    .Build();


        AdNative.LoadRewardVideoAd(adSlot, new RewardVideoAdListener(this));
    }

    /// <summary>
    /// Broadcasts ToWatchAd even when no ad is ready. Without a loaded ad it shows a tip and
    /// returns without keeping the callback, so the caller is not called back in that case.
    /// </summary>
    public void ShowRewardAd(Action finishCallBack)
    {
        Messenger.Broadcast("ToWatchAd");
        iscomplete = false;
        if (rewardAd == null)
        {
            UIManager.GetInstance().ShowUIForms("TipsPanel", "uilayer_1");
            TipMag.Instance.ShowText("广告未准备好，请稍候再试");
            information = "请先加载广告";
            return;
        }
        // The callback is stored before the show call so that it is already in place when the SDK
        // reports the close.
        this.finishCallBack = finishCallBack;
        rewardAd.ShowRewardVideoAd();
    }

    /// <summary>
    /// 广告展示完成，发放奖励的回调
    /// </summary>
    public void OnShowRewardComplete()
    {
        // Null when the close was not preceded by a ShowRewardAd that reached the show call; then
        // only the ad cleanup and the reload run.
        if (finishCallBack != null)
        {
            Action action = finishCallBack;
            finishCallBack = null;
            Messenger.Broadcast("WatchAdFinish");
            if (iscomplete)
            {
               
                action();
                // Marks the current level as ad-rewarded, keyed by the counter's value; for
                // example a counter of 5 writes AdWatchFinish_5 = true.
                UserFileData.GetInstance().SetBoolForKey("AdWatchFinish_" + UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel"),true);
            }
            // Broadcast after every close that had a callback, whether or not a reward was paid.
            Messenger.Broadcast("UpdateMainPanel");
        }

        if (rewardAd != null)
        {
            // Be sure to call the destroy method when you do not use the advertising object.
            rewardAd.Dispose();
            // Must be null before the reload below, because LoadRewardAd returns early while an ad
            // is held.
            rewardAd = null;
        }
        LoadRewardAd();
    }




    private sealed class RewardVideoAdListener : IRewardVideoAdListener
    {
        private ADSSdkManager example;

        public RewardVideoAdListener(ADSSdkManager example)
        {
            this.example = example;
        }

        /// <summary>
        /// A failed load leaves rewardAd null, so the next LoadRewardAd call requests again; no
        /// retry is started here.
        /// </summary>
        public void OnError(int code, string message)
        {
            var msg = $"OnInteractionAdError, Code:{code},Message:{message}";
            example.information = msg;
          

            
        }
         

        public void OnRewardVideoAdLoad(RewardVideoAd ad)
        {

          
            Debug.Log("OnRewardVideoAdLoad");
            example.information = "OnRewardVideoAdLoad";

            // Listeners are attached before the ad is stored, so any ad that ShowRewardAd can
            // reach already reports its completion and close.
            ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(example));
            ad.SetDownloadListener(new AppDownloadListener(example));
            example.rewardAd = ad;
        }

        public void OnRewardVideoCached()
        {
            
            Debug.Log("OnRewardVideoCached");
            example.information = "OnRewardVideoCached";
        }
    }

    /// <summary>
    /// 激励视频广告互动监听
    /// </summary>
    private sealed class RewardAdInteractionListener : IRewardAdInteractionListener
    {
        private ADSSdkManager example;

        public RewardAdInteractionListener(ADSSdkManager example)
        {
            this.example = example;
        }

        public void OnAdShow()
        {
          
            example.information = "rewardVideoAd show";
        }

        public void OnAdVideoBarClick()
        {
           
            example.information = "rewardVideoAd bar click";
            // Appends a marker to DateManager's tiittle_ text; the close, complete and video-error
            // callbacks do the same with their own markers.
            DateManager.GetInstance.tiittle_ += "diaji";

        }

        public void OnAdClose()
        {
            example.information = "rewardVideoAd close";
            DateManager.GetInstance.tiittle_ += "guanbi";
            // The only path that leads to payout and reload; OnVideoComplete must have run before
            // this for the reward to be given.
            example.OnShowRewardComplete();
           
        }

        public void OnVideoComplete()
        {

            Debug.Log("视频播放完成"+DateTime.Now.ToString());
            DateManager.GetInstance.tiittle_ += "zhengque";
            example.information = "rewardVideoAd complete";
            example.iscomplete = true;
           
        }

        public void OnVideoError()
        {
            DateManager.GetInstance.tiittle_ += "cuowu1";
            example.information = "rewardVideoAd error";
        }


        /// <summary>
        /// 激励广告校验完成
        /// </summary>
        /// <param name="rewardVerify">是否发放奖励的标志</param>
        /// <param name="rewardAmount">奖励的数量</param>
        /// <param name="rewardName">奖励的名称</param>
        public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
        {
            // Only logged; the payout depends on iscomplete, not on rewardVerify.
            Debug.Log("verify:" + rewardVerify + " amount:" + rewardAmount + " name:" + rewardName);
            example.information =  "verify:" + rewardVerify + " amount:" + rewardAmount + " name:" + rewardName;

        }
    }


    /// <summary>
    /// 监听下载app的过程，更新相应的UI
    /// </summary>
    private sealed class AppDownloadListener : IAppDownloadListener
    {
        private ADSSdkManager example;

        public AppDownloadListener(ADSSdkManager example)
        {
            this.example = example;
        }

        public void OnIdle()
        {
        }

        /// <summary>
        /// The download callbacks only log and set status text; byte counts and names are ignored
        /// and the reward flow is not touched.
        /// </summary>
        public void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName)
        {
           
            Debug.Log("下载中，点击下载区域暂停");
            example.information = "下载中，点击下载区域暂停";
        }

        public void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName)
        {
           
            Debug.Log("下载暂停，点击下载区域继续");
            example.information = "下载暂停，点击下载区域继续";
        }

        public void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName)
        {
            
            Debug.LogError("下载失败，点击下载区域重新下载");
            example.information = "下载失败，点击下载区域重新下载";
        }

        public void OnDownloadFinished(long totalBytes, string fileName, string appName)
        {
           
            Debug.Log("下载完成，点击下载区域重新下载");
            example.information = "下载完成，点击下载区域重新下载";
        }

        public void OnInstalled(string fileName, string appName)
        {
           
            Debug.Log("安装完成，点击下载区域打开");
            example.information = "安装完成，点击下载区域打开";
        }

        
    }


}
