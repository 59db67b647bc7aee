// Stand-in for the ByteDance.Union ad SDK (Pangle), as called by src/ADSSdkManager.cs (rewarded video)
// and src/FullScreenAdShow.cs (full-screen video). No network and no real ads: loading succeeds at
// once (the loaded and cached callbacks run inside the Load call), and a shown ad reports its
// interaction callbacks over the following frames, one a frame, through PlayerLoop.Post:
//   rewarded video:    OnAdShow, OnVideoComplete, OnRewardVerify(true, amount, name), OnAdClose
//   full-screen video: OnAdShow, OnVideoComplete, OnAdClose
// The reward amount and name come from the AdSlot the ad was loaded with. An ad is shown once;
// showing it again, or after Dispose, is logged and ignored. No ad offers an app to download.
using System;
using UnityEngine;

namespace ByteDance.Union
{
    // The play direction asked for in the slot (src leaves it at its default value).
    public enum AdOrientation
    {
        Vertical = 0,
    }

    // SDK entry point.
    public static class SDK
    {
        public static AdNative CreateAdNative()
        {
            return new AdNative();
        }
    }

    // What an ad is asked for with; made by AdSlot.Builder. The stand-in keeps only what it uses:
    // the code id and the reward; the other settings are taken and dropped.
    public sealed class AdSlot
    {
        internal string CodeId;
        internal string RewardName;
        internal int RewardAmount;

        private AdSlot() { }

        public sealed class Builder
        {
            private readonly AdSlot slot = new AdSlot();

            public Builder SetCodeId(string codeId) { slot.CodeId = codeId; return this; }
            public Builder SetSupportDeepLink(bool support) { return this; }
            public Builder SetImageAcceptedSize(int width, int height) { return this; }
            public Builder SetRewardName(string name) { slot.RewardName = name; return this; }
            public Builder SetRewardAmount(int amount) { slot.RewardAmount = amount; return this; }
            public Builder SetUserID(string userId) { return this; }
            public Builder SetMediaExtra(string extra) { return this; }
            public Builder SetOrientation(AdOrientation orientation) { return this; }

            // A copy, so that later setters on the builder leave the built slot alone.
            public AdSlot Build() { return (AdSlot)slot.MemberwiseClone(); }
        }
    }

    // Loads ads; the listener hears of the load before the call returns.
    public sealed class AdNative
    {
        internal AdNative() { }

        public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener)
        {
            if (listener == null) return;
            if (adSlot == null) { listener.OnError(-1, "ad slot is null"); return; }
            Debug.Log("[ByteDance.Union] reward video ad loaded, code id " + adSlot.CodeId);
            listener.OnRewardVideoAdLoad(new RewardVideoAd(adSlot));
            listener.OnRewardVideoCached();
        }

        public void LoadFullScreenVideoAd(AdSlot adSlot, IFullScreenVideoAdListener listener)
        {
            if (listener == null) return;
            if (adSlot == null) { listener.OnError(-1, "ad slot is null"); return; }
            Debug.Log("[ByteDance.Union] full-screen video ad loaded, code id " + adSlot.CodeId);
            listener.OnFullScreenVideoAdLoad(new FullScreenVideoAd(adSlot));
            listener.OnFullScreenVideoCached();
        }
    }

    // Runs the steps one a frame, starting next frame; stops when the ad is disposed.
    internal static class AdFrames
    {
        internal static void Run(Func<bool> alive, params Action[] steps) { Next(alive, steps, 0); }

        private static void Next(Func<bool> alive, Action[] steps, int index)
        {
            if (index >= steps.Length) return;
            PlayerLoop.Post(() =>
            {
                if (!alive()) return;
                Next(alive, steps, index + 1); // posted first so an exception in the step does not end the chain
                steps[index]();
            });
        }
    }

    public sealed class RewardVideoAd : IDisposable
    {
        private readonly AdSlot slot;
        private IRewardAdInteractionListener interactionListener;
        private bool shown;
        private bool disposed;

        internal RewardVideoAd(AdSlot slot) { this.slot = slot; }

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener) { interactionListener = listener; }

        // No ad offers an app to download, so the listener is never called.
        public void SetDownloadListener(IAppDownloadListener listener) { }

        public void ShowRewardVideoAd()
        {
            if (disposed) { Debug.LogWarning("[ByteDance.Union] reward video ad shown after Dispose; ignored"); return; }
            if (shown) { Debug.LogWarning("[ByteDance.Union] reward video ad already shown; ignored"); return; }
            shown = true;
            Debug.Log("[ByteDance.Union] show reward video ad, code id " + slot.CodeId);
            AdFrames.Run(() => !disposed,
                () => interactionListener?.OnAdShow(),
                () => interactionListener?.OnVideoComplete(),
                () => interactionListener?.OnRewardVerify(true, slot.RewardAmount, slot.RewardName),
                () => interactionListener?.OnAdClose());
        }

        public void Dispose() { disposed = true; }
    }

    public sealed class FullScreenVideoAd
    {
        private readonly AdSlot slot;
        private IFullScreenVideoAdInteractionListener interactionListener;
        private bool shown;

        internal FullScreenVideoAd(AdSlot slot) { this.slot = slot; }

        public void SetFullScreenVideoAdInteractionListener(IFullScreenVideoAdInteractionListener listener) { interactionListener = listener; }

        // No ad offers an app to download, so the listener is never called.
        public void SetDownloadListener(IAppDownloadListener listener) { }

        public void ShowFullScreenVideoAd()
        {
            if (shown) { Debug.LogWarning("[ByteDance.Union] full-screen video ad already shown; ignored"); return; }
            shown = true;
            Debug.Log("[ByteDance.Union] show full-screen video ad, code id " + slot.CodeId);
            AdFrames.Run(() => true,
                () => interactionListener?.OnAdShow(),
                () => interactionListener?.OnVideoComplete(),
                () => interactionListener?.OnAdClose());
        }
    }

    // Listener interfaces: the callbacks this stand-in makes (src's listeners implement more).
    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);
        void OnRewardVideoAdLoad(RewardVideoAd ad);
        void OnRewardVideoCached();
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnAdClose();
        void OnVideoComplete();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
    }

    public interface IFullScreenVideoAdListener
    {
        void OnError(int code, string message);
        void OnFullScreenVideoAdLoad(FullScreenVideoAd ad);
        void OnFullScreenVideoCached();
    }

    public interface IFullScreenVideoAdInteractionListener
    {
        void OnAdShow();
        void OnAdClose();
        void OnVideoComplete();
    }

    // The app-download listener src hands over; never called (see SetDownloadListener).
    public interface IAppDownloadListener
    {
    }
}
