/*
 * Two tests drive the game through a host harness. The first runs a scripted tap and dump, then
 * checks that the loading panel closed and that the main panel's top bar shows its starting
 * values. The second feeds a failed login callback, runs half a second, and expects a tips panel
 * with the reason, no main panel, and a current server time.
 */
using System;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void SignInOpensTheMainPanelWithItsTopBar()
        {
            string output = HostRun.Run("tap WxLogin; show", HostRun.Returning());
            Assert.Contains("closed [LoadIngPanel]", output);
            // Only the last dump of the main panel is checked; if none appears, LastIndexOf gives
            // -1 and Substring throws.
            string shown = output.Substring(output.LastIndexOf("[MainSynthesis]"));
            Assert.Contains("Top/CoinBG/CoinNum = 500", shown);
            Assert.Contains("Top/DiamondsBG/DiamondsNum = 0", shown);
            Assert.Contains("Top/NowMaxLevelText/Text = 1", shown);
            Assert.Contains("Top/PhysicalStrength/PhysicalStrengthNum = 30/30", shown);
        }

        [Fact]
        public void RefusedSignInShowsTheReasonAndServerTimeArrives()
        {
            Engine.Fresh();
            GameHost host = new GameHost(Console.Out);
            host.Start();
            // The callback text carries a code and a reason, separated by a semicolon.
            GameObject.Find("LoadIngPanel(Clone)").SendMessage("LoginCallBack", "-1;user cancelled");
            host.Run(0.5f);
            string shown = host.Show();
            Assert.Contains("[TipsPanel]", shown);
            Assert.Contains("user cancelled", shown);
            Assert.DoesNotContain("[MainSynthesis]", shown);
            // The time is accepted from five seconds before now to one second after.
            Assert.InRange(TimeMag.GetInstance.UtcTime, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 5, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 1);
        }
    }
}
