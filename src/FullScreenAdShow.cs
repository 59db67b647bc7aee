/*
 * Wraps the ByteDance.Union full-screen video SDK behind a lazily created singleton. LoadFullAd
 * requests an ad and the load listener stores it in fullScrrnAd; ShowRewardAd plays it and keeps
 * the caller's callback, and the interaction listener calls OnShowFullComplete when the video
 * completes or is skipped, which runs the callback and loads the next ad. Status text from the
 * callbacks goes to informationFullVideo.
 */
using ByteDance.Union;
using GameFrameWork;
using System;
using UnityEngine;
using UnityEngine.UI;

public class FullScreenAdShow
{
    private static FullScreenAdShow instance;
    public static FullScreenAdShow Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new FullScreenAdShow();
            }

            return instance;
        }
    }

    //广告参数--------
    public string informationFullVideo;//信息

    /// <summary>
    /// Created on first use through the AdNative property and reused for every load.
    /// </summary>
    private AdNative adNative;
    /// <summary>
    /// Set by the load listener and cleared as soon as the ad is shown, so one loaded ad is played
    /// at most once.
    /// </summary>
    private FullScreenVideoAd fullScrrnAd;
    private Action finishCallBack;

    private AdOrientation screenType;
    private string FullScreenADID = "YOUR_FULLSCREEN_VIDEO_CODE_ID";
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
    /// Has no check for an ad already being held; a second load replaces fullScrrnAd when it
    /// arrives.
    /// </summary>
    public void LoadFullAd()
    {
        AdSlot adSlot = new AdSlot.Builder()
                    .SetCodeId(FullScreenADID)
                    .SetSupportDeepLink(true)
                    .SetImageAcceptedSize(1080, 1920)
                    .SetOrientation(screenType)//必填参数，期望视频的播放方向：AD_VERTICAL 或 AD_HORIZONTAL
                    .Build();


        AdNative.LoadFullScreenVideoAd(adSlot, new FullScreenAdListener(this));
    }

    /// <summary>
    /// The callback always runs: right away when no ad is loaded, otherwise when the video
    /// completes or is skipped. The level flag is written first in either case; for example a
    /// counter of 6 writes AdWatchFinish_5 = true.
    /// </summary>
    public void ShowRewardAd(Action finishCallBack)
    {
        // The result screen that shows this ad has already raised the level counter past the level won.
        UserFileData.GetInstance().SetBoolForKey("AdWatchFinish_" + (UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel") - 1), true);

        this.finishCallBack = finishCallBack;
        if (fullScrrnAd == null)
        {
            // Cleared before invoking, as in OnShowFullComplete, so the callback runs once.
            Action action = this.finishCallBack;
            this.finishCallBack = null;
            action();

            Debug.LogError("请先加载广告");
            informationFullVideo = "请先加载广告";
            return;
        }
        fullScrrnAd.ShowFullScreenVideoAd();
        // The reference is dropped without Dispose right after the show call, so a second
        // ShowRewardAd during playback takes the no-ad path.
        fullScrrnAd = null;
    }

    /// <summary>
    /// 广告展示完成，发放奖励的回调
    /// </summary>
    public void OnShowFullComplete()
    {
        // Reached from both OnVideoComplete and OnSkippedVideo; clearing the callback before
        // invoking keeps it to one run, though every call starts another load.
        if (finishCallBack != null)
        {
            Action action = finishCallBack;
            finishCallBack = null;
            action();
        }

        if (fullScrrnAd != null)
        {
            fullScrrnAd = null;
        }
        LoadFullAd();
    }



    /// <summary>
    /// 插屏广告监听
    /// </summary>
    private sealed class FullScreenAdListener : IFullScreenVideoAdListener
    {
        private FullScreenAdShow example;

        public FullScreenAdListener(FullScreenAdShow example)
        {
            this.example = example;
        }

        /// <summary>
        /// A failed load leaves fullScrrnAd as it was and starts no retry.
        /// </summary>
        public void OnError(int code, string message)
        {
            var msg = $"OnInteractionAdError, Code:{code},Message:{message}";
            Debug.LogError(msg);
            example.informationFullVideo = msg;


        }

        public void OnFullScreenVideoAdLoad(FullScreenVideoAd ad)
        {
            Debug.Log("OnFulSreenAdLoad");
            example.informationFullVideo = "OnFulSreenAdLoad";

            // Listeners are attached before the ad is stored, so any ad ShowRewardAd can reach
            // already reports completion and skipping.
            ad.SetFullScreenVideoAdInteractionListener(new FullSceenAdInteractionListner(example));
            ad.SetDownloadListener(new AppDownloadListener(example));
            example.fullScrrnAd = ad;
        }

        public void OnFullScreenVideoCached()
        {

            Debug.Log("OnFulSreenCached");
            example.informationFullVideo = "OnFulSreenCached";
        }
    }

    private sealed class FullSceenAdInteractionListner : IFullScreenVideoAdInteractionListener
    {
        private FullScreenAdShow example;

        public FullSceenAdInteractionListner(FullScreenAdShow example)
        {
            this.example = example;
        }

        public void OnAdShow()
        {

            example.informationFullVideo = "informationFullVideo show";
            Debug.Log("***********FullAd_AdShow");
        }

        public void OnAdVideoBarClick()
        {
            example.informationFullVideo = "informationFullVideo bar click";
            Debug.Log("***********FullAd_BarClick");


        }

        /// <summary>
        /// Closing does not run the callback; only completion or skipping does.
        /// </summary>
        public void OnAdClose()
        {
            example.informationFullVideo = "informationFullVideo close";
            Debug.Log("***********FullAd_Close");
          
        }

        public void OnVideoComplete()
        {
            example.informationFullVideo = "informationFullVideo complete";
            example.OnShowFullComplete();
            Debug.Log("***********FullAd_Complete");

        }

        public void OnSkippedVideo()
        {
            example.informationFullVideo = "informationFullVideo Skipped";
            example.OnShowFullComplete();
            Debug.Log("***********FullAd_onskiip");
        }


    }

  
    private sealed class AppDownloadListener : IAppDownloadListener
    {
        private FullScreenAdShow example;

        public AppDownloadListener(FullScreenAdShow example)
        {
            this.example = example;
        }

        public void OnIdle()
        {
           
        }

        /// <summary>
        /// The download callbacks only log and set status text; byte counts and names are ignored.
        /// </summary>
        public void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName)
        {
            
            Debug.Log("下载中，点击下载区域暂停");
            example.informationFullVideo = "下载中，点击下载区域暂停";
        }

        public void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName)
        {
            
            Debug.Log("下载暂停，点击下载区域继续");
            example.informationFullVideo  = "下载暂停，点击下载区域继续";
        }

        public void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.LogError("下载失败，点击下载区域重新下载");
            example.informationFullVideo  = "下载失败，点击下载区域重新下载";
        }

        public void OnDownloadFinished(long totalBytes, string fileName, string appName)
        {
           
            Debug.Log("下载完成，点击下载区域重新下载");
            example.informationFullVideo  = "下载完成，点击下载区域重新下载";
        }

        public void OnInstalled(string fileName, string appName)
        {

            Debug.Log("安装完成，点击下载区域打开");
            example.informationFullVideo  = "安装完成，点击下载区域打开";
        }
    }

}
