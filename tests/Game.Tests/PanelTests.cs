/*
 * These tests drive the game through command scripts of taps, waits and "show" dumps, and check
 * the panel text those dumps print and the preference values left in the save afterwards. Most
 * tests build a save with HostRun.Returning or HostRun.Edit, run a script that starts with "tap
 * WxLogin" through HostRun.Run, then read keys back with HostRun.Saved. Others drive an in-process
 * GameHost from Engine.SignedIn and call game singletons directly. Coin checks use ranges because
 * income keeps accruing while a script waits. FetchAt and the last test swap TimeServer.Clock and
 * restore it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GameFrameWork;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The daily and side panels, each opened from its main-panel button.
    public class PanelTests
    {
        /// <summary>
        /// Suffix "_&lt;month&gt;_&lt;day&gt;" without leading zeros, appended to the WatchAd keys
        /// to name today's ad counter and its claimed flag.
        /// </summary>
        static string Today { get { return "_" + DateTime.Now.Month + "_" + DateTime.Now.Day; } }

        // Today's 05:00 reset marked done, so a run does not depend on the hour it starts at.
        static string ResetDay { get { return "DailyTurnAbleIsUpdate" + DateTime.Now.Month + "*" + DateTime.Now.Day; } }

        // A save that has started once (the new player's values are in it).
        static string Started()
        {
            // Logging in once makes the game write the new player's values, so later Edit calls
            // change a full save.
            string save = HostRun.Returning();
            HostRun.Run("tap WxLogin", save);
            return save;
        }

        /// <summary>
        /// Parsed as decimal so a fractional balance still parses.
        /// </summary>
        static decimal Coins(string save) { return decimal.Parse(HostRun.Saved(save, "CoinNumNow")); }

        [Fact]
        public void CheckInPaysTodayOnceDoubledThroughAnAd()
        {
            // The daily reset turns the ad toggle on.
            string save = HostRun.Returning(ResetDay, "1", "DoubleCheckIn", "1");
            // The second Day1 tap after the ad's wait claims the doubled reward. Day2 is tapped
            // the same day, so Checknum must stay at 1.
            string output = HostRun.Run("tap WxLogin; tap SignIn; tap Day1; wait 1; tap Day1; wait 1; tap Day2; wait 1; show", save);
            Assert.Contains("Day1/AlredyGet/Text = Claimed", output);
            Assert.Equal("1", HostRun.Saved(save)["Checknum"]);
            // Coins(save) - 500 in the wheel test implies a start of 500. Day1 pays 500, doubled
            // to 1000, so 500 + 1000 = 1500, plus up to 50 of income.
            Assert.InRange(Coins(save), 1500, 1550);
        }

        [Fact]
        public void CheckInWaitsForTheNextDay()
        {
            string save = HostRun.Returning(ResetDay, "1");
            // Returning to the panel and tapping Day2 on the same day must not pay a second
            // reward.
            HostRun.Run("tap WxLogin; tap SignIn; tap Day1; tap But_Return; tap SignIn; tap Day2", save);
            Assert.Equal("1", HostRun.Saved(save)["Checknum"]);
            // With no ad toggle the reward is not doubled: 500 + 500 = 1000.
            Assert.InRange(Coins(save), 1000, 1050);

            // A day later the next day's reward is paid.
            HostRun.Edit(save, "lastCheckIn", "" + (long.Parse(HostRun.Saved(save)["lastCheckIn"]) - 86400));
            // lastCheckIn was moved back 86400 seconds, so this run counts as the next day and
            // Day2 is claimable.
            string output = HostRun.Run("tap WxLogin; tap SignIn; tap Day2; show", save);
            Assert.Equal("2", HostRun.Saved(save)["Checknum"]);
            Assert.Contains("Top/DiamondsBG/DiamondsNum = 10", output);
        }

        [Fact]
        public void CheckInGunIsTheOneShownTwiceThroughAnAdAndNeedsItsSlots()
        {
            // Day 3: the gun two below the highest (Desert Eagle, level 3).
            string save = HostRun.Returning(ResetDay, "1", "DoubleCheckIn", "1", "Checknum", "2", "MaxGunNow", "5", "AlredyBuy", "5_0_0_0_0_0_0_0_0_0_0_0");
            // The ad toggle is on, so one claim places two copies of the gun.
            string output = HostRun.Run("tap WxLogin; tap SignIn; tap Day3; wait 1; show", save);
            Assert.Contains("Day3/Num = Desert Eagle", output);
            // The first field keeps MaxGunNow (5). The two copies fill the first two free slots
            // with level 3.
            Assert.Equal("5_3_3_0_0_0_0_0_0_0_0_0", HostRun.Saved(save, "AlredyBuy"));

            // Day 6: gun 3.
            string dayBefore = "" + (long.Parse(HostRun.Saved(save, "lastCheckIn")) - 86400);
            // Checknum 5 makes Day6 the next claim. Moving lastCheckIn a day back again lets it
            // pay.
            HostRun.Edit(save, "Checknum", "5", "lastCheckIn", dayBefore);
            HostRun.Run("tap WxLogin; tap SignIn; tap Day6; wait 1", save);
            // The next two free slots take two more level-3 guns.
            Assert.Equal("5_3_3_3_3_0_0_0_0_0_0_0", HostRun.Saved(save, "AlredyBuy"));

            // With one slot free nothing is paid, and the day is not shown as claimed.
            HostRun.Edit(save, "Checknum", "5", "lastCheckIn", dayBefore, "AlredyBuy", "5_1_1_1_1_1_1_1_1_1_1_0");
            // One free slot cannot hold the two copies, so the whole claim is refused.
            output = HostRun.Run("tap WxLogin; tap SignIn; tap Day6; wait 1; show", save);
            Assert.Equal("5_1_1_1_1_1_1_1_1_1_1_0", HostRun.Saved(save, "AlredyBuy"));
            Assert.DoesNotContain("Day6/AlredyGet/Text", output);
        }

        [Fact]
        public void CheckInVideoShowsTheAmountItCreditsAndDoublesItForAnAd()
        {
            // Runs in-process so the test can set TimeMag's amount and read UserFileData directly
            // between commands.
            GameHost host = Engine.SignedIn();
            UserFileData data = UserFileData.GetInstance();
            foreach (string amount in new[] { "100", "300" })
            {
                // The amount is a string that the panel shows as is, so two values check that the
                // text follows it.
                TimeMag.GetInstance.allearnnum = amount;
                UIManager.GetInstance().ShowUIForms("CheckInVideoPanel");
                Assert.Contains("txtNum = " + amount, host.Show());
                decimal coins = decimal.Parse(data.GetStringForKey("CoinNumNow"));
                host.Command("tap btnVideo");
                host.Run(1);
                // The ad doubles the amount, so 100 must add 200 to the balance. The +3 allows
                // income during the one-second run.
                Assert.InRange(decimal.Parse(data.GetStringForKey("CoinNumNow")), coins + 2 * decimal.Parse(amount), coins + 2 * decimal.Parse(amount) + 3);
                // The panel must close itself once it has credited the reward.
                Assert.DoesNotContain("[CheckInVideoPanel]", host.Show());
            }
        }

        [Fact]
        public void WheelLoadsItsTableOnACommaDecimalDevice()
        {
            // Three free spins, with today's reset already marked so it cannot overwrite them.
            GameHost host = Engine.SignedIn(ResetDay, "1", "DailyTurnTableTimeNum", "3");
            try
            {
                // French formats decimals with a comma, so the table's "1.1" factor must still
                // parse under that culture.
                CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
                host.Command("tap DailyTurntable");
                // A coin prize is worth a gun's price, grown by the table's factor ("1.1").
                Assert.Equal(100, DateManager.GetInstance.GetPrice(1));
            }
            finally { CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }
            // The culture is restored before the dump, so only the table load ran under French.
            string shown = host.Show();
            Assert.Contains("TheNumberOfFree = Free spins:(3/3)", shown);
            Assert.Contains("Index3/TextTitle = 10 minutes of income", shown);
        }

        [Fact]
        public void DailyGiftOpensByAdAndPaysOnce()
        {
            string save = HostRun.Returning();
            // Tapping ResidualTimes plays the ad that opens row 0. The second GetBut tap must not
            // pay again.
            string output = HostRun.Run("tap WxLogin; tap DailyGifeBut; tap 0/ResidualTimes; wait 1; tap 0/GetBut; tap 0/GetBut; show", save);
            Assert.Contains("Content/0/AlredyGet/Text = Claimed", output);
            Assert.Contains("Content/1/ResidualTimes/RewardNum = Ads left: 1", output);
            // 500 at start plus the gift, and only one payment lands in 700 to 750.
            Assert.InRange(Coins(save), 700, 750);
            // The gift's ad counts toward today's ad counter.
            Assert.Equal("1", HostRun.Saved(save)["WatchAd" + Today]);
        }

        [Fact]
        public void WheelCreditsThePrizeItStopsOn()
        {
            string save = HostRun.Returning(ResetDay, "1", "DailyTurnTableTimeNum", "3");
            // The wait of 8 lets the wheel stop before the dump. GetRewward then credits the prize
            // and shows a tip.
            string output = HostRun.Run("tap WxLogin; tap DailyTurntable; tap FreePrizeDraw; wait 8; show; tap GetRewward; wait 0.5", save);
            Assert.Contains("TheNumberOfFree = Free spins:(2/3)", output);
            Assert.Contains("NumberResetTime = Resets in:", output);
            Assert.Contains("TipsPanel/Tip: Reward collected", output);
            // The prize label printed under RewardDatil decides which balance to check below.
            string prize = Regex.Match(output, "RewardBg/RewardDatil = (.*)").Groups[1].Value;
            Dictionary<string, string> prefs = HostRun.Saved(save);
            if (prize == "Pistol")
            {
                // A won pistol shows up as a second field equal to "1" in AlredyBuy.
                Assert.Equal(2, prefs["AlredyBuy"].Split('_').Count(g => g == "1"));
            }
            else if (prize == "x10" || prize == "x30")
            {
                // "x10" and "x30" are diamond prizes. The balance equals the number after "x", so
                // the save held none before.
                Assert.Equal(prize.Substring(1), prefs["DiamondsNumNow"]);
            }
            else
            {
                // Any other label is a coin amount "x<n>". The balance over the starting 500 must
                // be n, up to 50 more for income.
                Assert.InRange(Coins(save) - 500, int.Parse(prize.Substring(1)), int.Parse(prize.Substring(1)) + 50);
            }
        }

        [Fact]
        public void TasksPayDailyAndAdAchievementOnce()
        {
            // One ad more (a free spin) makes today's three and the lifetime five.
            string save = HostRun.Returning(ResetDay, "1", "DailyTurnTableTimeNum", "3", "WatchAd" + Today, "2", "WatchAd", "4");
            // Each ButGet is tapped twice to check that a task pays only once, on the daily tab
            // and then on CareerAchievement.
            string output = HostRun.Run("tap WxLogin; tap DailyTurntable; tap FreePrizeDraw; wait 1; tap CloseBut; tap Task; tap 0/ButGet; tap 0/ButGet; tap CareerAchievement; tap 0/ButGet; tap 0/ButGet; show", save);
            Dictionary<string, string> prefs = HostRun.Saved(save);
            Assert.Equal("5", prefs["WatchAd"]);
            Assert.Equal("1", prefs["WatchAd_5Get"]);
            Assert.Equal("1", prefs["WatchAd" + Today + "Get"]);
            // The daily task and the lifetime ad achievement together leave 30 diamonds.
            Assert.Equal("30", prefs["DiamondsNumNow"]);
            Assert.Contains("Top/DiamondsBG/DiamondsNum = 30", output);
        }

        [Fact]
        public void BountyRowShowsDiamondProgressAndOpensReceiving()
        {
            // Edit returns the same save path, so it chains on Started.
            string save = HostRun.Edit(Started(), "DiamondsNumNow", "150");
            string output = HostRun.Run("tap WxLogin; tap BountyTaskBut; tap 0/ButGet; show", save);
            // 150 diamonds meets row 0's goal but not row 1's, and claiming row 0 opens
            // ReceivingPanel.
            Assert.Contains("Rewardmainscroll/Viewport/Content/0/RewardNum = Claim", output);
            Assert.Contains("Rewardmainscroll/Viewport/Content/1/RewardNum = Not yet", output);
            Assert.Contains("[ReceivingPanel]", output);
        }

        [Fact]
        public void DiamondStoreBuffDoublesIncomeAndShortDiamondsAreRefused()
        {
            string save = HostRun.Edit(Started(), "DiamondsNumNow", "35");
            // Row 3 costs 30 of the 35 diamonds, leaving 5. Row 0 then costs more than 5 and is
            // refused. The two shows straddle a 10-second wait.
            string output = HostRun.Run("tap WxLogin; tap DiamondStore; tap 3/GetBut; tap 0/GetBut; show; wait 10; show", save);
            // Splitting on the panel header gives one chunk per dump: index 0 before the wait,
            // index 1 after it.
            string[] shows = output.Split("\n[DiamondStorePanel]\n").Skip(1).ToArray();
            Assert.Contains("\n  DiamondsNum = 5\n", shows[0]);
            Assert.Contains("Top/DiamondsBG/DiamondsNum = 5", output);
            Assert.Contains("Tip = Not enough diamonds", shows[0]);
            Assert.Contains("ReturnPerSecond = +2/秒", output);
            int before = int.Parse(Regex.Match(shows[0], "\n  CoinNum = (\\d+)").Groups[1].Value);
            int after = int.Parse(Regex.Match(shows[1], "\n  CoinNum = (\\d+)").Groups[1].Value);
            // The buff doubles income to 2 per second, so 10 seconds add about 20 coins.
            Assert.InRange(after - before, 18, 22);
            // The bought buff is stored as a flag under its type number.
            Assert.Equal("1", HostRun.Saved(save)["DiamondStoreType_2"]);
        }

        [Fact]
        public void DiamondBuffEndsAtItsFinishTime()
        {
            // A finish time one second in the past makes the buff end on the first check after
            // login.
            string save = HostRun.Edit(Started(), "DiamondStoreType_2", "1", "BuffFinishTime2", "" + (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1));
            string output = HostRun.Run("tap WxLogin; wait 2; show", save);
            // Ending the buff clears its flag, and income drops back to +1 per second.
            Assert.Equal("0", HostRun.Saved(save)["DiamondStoreType_2"]);
            Assert.Contains("Top/CoinBG/ReturnPerSecond = +1/秒", output);
        }

        [Fact]
        public void ShopSellsUnlockedLevelsForCoinsOrDiamonds()
        {
            // MaxGunNow 9 unlocks rows up to 7. Row 0 sells for coins and row 7 for diamonds.
            string save = HostRun.Edit(Started(), "MaxGunNow", "9", "AlredyBuy", "9_0_0_0_0_0_0_0_0_0_0_0", "DiamondsNumNow", "100");
            string output = HostRun.Run("tap WxLogin; tap Shop; tap 0/BuyBut; tap 7/BuyBut; tap 8/BuyBut; show", save);
            Assert.Contains("Content/0/Price = 111", output);
            Assert.Contains("Content/7/Price = 80", output);
            // Row 8 shows no price, and its buy does nothing.
            Assert.DoesNotContain("Content/8/Price", output);
            // Row 7 costs 80, so 100 - 80 = 20.
            Assert.Contains("\n  DiamondsNum = 20", output);
            // Each purchase takes the next free slot after the MaxGunNow field.
            Assert.Equal("9_1_8_0_0_0_0_0_0_0_0_0", HostRun.Saved(save)["AlredyBuy"]);
        }

        [Fact]
        public void ShopClosedByItsBackgroundReopensWithOneRowAGun()
        {
            // Tapping the panel's own background closes it.
            string output = HostRun.Run("tap WxLogin; tap Shop; tap ShopPanel; tap Shop; show", Started());
            // Only the last dump, after the reopen, is checked.
            string shop = output.Substring(output.LastIndexOf("[ShopPanel]"));
            // A second "Content/0/Price" would mean the rows were built again on top of the old
            // ones.
            Assert.Single(Regex.Matches(shop, "Content/0/Price = "));
        }

        [Fact]
        public void TwoGunShopRowShowsItsSecondGunAgainWhenReusedForALowerIndex()
        {
            GameHost host = Engine.SignedIn();
            host.Command("tap Shop");
            GameObject row = host.Find("Content/0");
            // The component is added by hand so ShowShopItem can be called on one row at chosen
            // indexes.
            ShopItem item = row.AddComponent<ShopItem>();
            // Row 7 holds levels 15 and 16, past the last gun.
            row.GetComponent<UIWarpContentItem>().Index = 7;
            item.ShowShopItem();
            // Row 7's second level is past the last gun, so ItemTwo is hidden.
            Assert.False(row.transform.Find("ItemTwo").gameObject.activeSelf);
            row.GetComponent<UIWarpContentItem>().Index = 0;
            item.ShowShopItem();
            // Reused for row 0, the row must show ItemTwo again rather than keep it hidden.
            Assert.True(row.transform.Find("ItemTwo").gameObject.activeSelf);
        }

        [Fact]
        public void SettingsAreSavedAndShownOnReopen()
        {
            string save = HostRun.Returning();
            string output = HostRun.Run("tap WxLogin; tap Setting; tap Sound; tap SoundEffects; tap Shack; tap Return; tap Setting; show", save);
            // "关" is the label each toggle shows when off.
            Assert.Contains("Sound/Text = 关", output);
            Assert.Contains("SoundEffects/Text = 关", output);
            Assert.Contains("Shack/Text = 关", output);
            Dictionary<string, string> prefs = HostRun.Saved(save);
            // Every toggle saves "1" when off. The Shack button is stored under "Shock".
            Assert.Equal(new[] { "1", "1", "1" }, new[] { prefs["SoundValue"], prefs["SoundEffects"], prefs["Shock"] });
        }

        [Fact]
        public void TipShowsOverTheOpenPanelAndCloses()
        {
            string output = HostRun.Run("tap WxLogin; tap DiamondStore; tap 0/GetBut; show; wait 2", HostRun.Returning());
            // Only the final dump, taken after the failed purchase, is checked.
            string shown = output.Substring(output.LastIndexOf("[MainSynthesis]"));
            // Tips is listed after the store panel, so it shows over it.
            Assert.True(shown.IndexOf("[DiamondStorePanel]") < shown.IndexOf("[TipsPanel]"));
            Assert.Contains("Tip = Not enough diamonds", shown);
            // The wait of 2 lets the tip close itself.
            Assert.Contains("closed [TipsPanel]", shown);
        }

        // TimeMag's daily reset (free spins, ad toggle) on the server time it fetches.
        static void FetchAt(DateTime local)
        {
            // ToLocalTime reads the unspecified epoch as UTC and converts it, so the difference
            // gives the Unix seconds of that local wall-clock time.
            long seconds = (long)(local - new DateTime(1970, 1, 1).ToLocalTime()).TotalSeconds;
            // The test server now answers with that fixed instant.
            TimeServer.Clock = () => DateTimeOffset.FromUnixTimeSeconds(seconds);
            // A new TimeMag fetches the time and applies the daily reset when the answer arrives.
            TimeMag time = new GameObject("GameManager").AddComponent<TimeMag>();
            Stopwatch clock = Stopwatch.StartNew();
            // Frames are stepped at 30 per second until UtcTime is set, giving up after three
            // seconds.
            while (time.UtcTime == 0 && clock.ElapsedMilliseconds < 3000)
            {
                System.Threading.Thread.Sleep(10);
                PlayerLoop.Step(1f / 30);
            }
        }

        [Fact]
        public void DailyCountsResetOnceADayFromFive()
        {
            Engine.Fresh();
            // Kept so finally can restore the real clock for later tests.
            Func<DateTimeOffset> clock = TimeServer.Clock;
            try
            {
                // Points the time service's host name at the local test server that Start returns.
                Environment.SetEnvironmentVariable("GAME_HOSTS", "api.pinduoduo.com=" + TimeServer.Start());
                UserFileData data = UserFileData.GetInstance();
                FetchAt(new DateTime(2030, 3, 14, 4, 59, 0));
                // At 04:59 the day's reset has not come, so the spins stay at zero.
                Assert.Equal(0, data.GetIntForKey("DailyTurnTableTimeNum"));
                FetchAt(new DateTime(2030, 3, 14, 5, 0, 0));
                Assert.Equal(3, data.GetIntForKey("DailyTurnTableTimeNum"));
                Assert.Equal(1, data.GetIntForKey("DoubleCheckIn"));
                // Both values are cleared so the next fetch shows whether a second reset runs.
                data.SetIntForKey("DailyTurnTableTimeNum", 0);
                data.SetIntForKey("DoubleCheckIn", 0);
                FetchAt(new DateTime(2030, 3, 14, 23, 0, 0));
                // A later hour on the same day must not reset again.
                Assert.Equal(0, data.GetIntForKey("DailyTurnTableTimeNum"));
                FetchAt(new DateTime(2030, 3, 15, 5, 0, 0));
                // At 05:00 on the next day, the reset runs again.
                Assert.Equal(3, data.GetIntForKey("DailyTurnTableTimeNum"));
                Assert.Equal(1, data.GetIntForKey("DoubleCheckIn"));
            }
            finally
            {
                TimeServer.Clock = clock;
            }
        }
    }
}
