/*
 * Checks the main panel's grid economy: gun prices, big-number string arithmetic, buying, merging,
 * selling, equipping, income, offline pay, refill and airdrop boxes, auto merge, random upgrades
 * and stamina. MainPanelRuleTests call StringArithmetic and DateManager directly. MainPanelTests
 * either run the host in its own process through HostRun, reading the printed changes and then the
 * saved playerprefs, or sign in within this process; there Away moves TimeServer.Clock forward,
 * and each such test resets the clock in finally. AlredyBuy lists the twelve slots' gun levels in
 * order, 0 for empty and 10001 for a refill box. Coin checks use ranges because the grid keeps
 * earning while commands run.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GameFrameWork;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The rules the main panel's jobs rest on.
    public class MainPanelRuleTests
    {
        [Fact]
        public void StringArithmeticAddsAndMultipliesPastTheRangeOfNumbers()
        {
            StringArithmetic math = StringArithmetic.GetInstance();
            // The carry runs through every digit: 1 + 999 = 1000, and 1 plus twenty-three nines
            // gives a one followed by twenty-three zeros, well past the range of long.
            Assert.Equal("1000", math.AddString("1", "999"));
            Assert.Equal("100000000000000000000000", math.AddString("1", "99999999999999999999999"));
            Assert.Equal("24691357802469135780246", math.multipy("12345678901234567890123", "2"));
            // 2 × 7200 = 14400 and a zero factor gives "0"; a product of 0.1 and 0.1 also comes
            // out as "0".
            Assert.Equal("14400", math.multipy("2", "7200"));
            Assert.Equal("0", math.multipy("0", "7200"));
            Assert.Equal("0", math.multipy("0.1", "0.1"));
            // 14400 / 1000 = 14.4, shown with two decimals and K.
            Assert.Equal("14.40K", math.TransformationCoin("14400"));
        }

        [Fact]
        public void EachGunBoughtRaisesItsPriceByTheGrowthFactorPlusOne()
        {
            Engine.Fresh();
            // DateManager is added to an object named GameManager before GetInstance is used.
            new GameObject("GameManager").AddComponent<DateManager>();
            Assert.Equal(100, DateManager.GetInstance.GetPrice(1));
            // The price follows the NumOfGunBuy_ count in UserFileData, read on each call.
            UserFileData.GetInstance().SetIntForKey("NumOfGunBuy_1", 2);
            // 100 -> 111 -> 123.1, shown whole.
            Assert.Equal(123, DateManager.GetInstance.GetPrice(1));
            UserFileData.GetInstance().SetIntForKey("NumOfGunBuy_3", 1);
            Assert.Equal(991, DateManager.GetInstance.GetPrice(3));
            // 123100 / 1000 = 123.1, shown as 123.10K.
            Assert.Equal("123.10K", DateManager.GetInstance.ChangeCompany(123100));
        }
    }

    // The main panel's jobs, typed through the host, on saves past the first level.
    public class MainPanelTests
    {
        /// <summary>
        /// Unix seconds that long before now, as the save stores them; a negative count gives a
        /// time in the future.
        /// </summary>
        static string Ago(long seconds) { return (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - seconds).ToString(); }

        /// <summary>
        /// Cuts the output at the last occurrence, so a check sees only what was printed from then
        /// on.
        /// </summary>
        static string After(string output, string command) { return output.Substring(output.LastIndexOf(command)); }

        // The sum of the save's per-day counters of one name (the day is the game's own).
        static int Today(string save, string name)
        {
            // Summing every key that starts with the name and an underscore makes the count
            // independent of which day the key names.
            return HostRun.Saved(save).Where(p => p.Key.StartsWith(name + "_")).Sum(p => int.Parse(p.Value));
        }

        [Fact]
        public void QuickBuyPlacesTheOfferedGunAndRaisesItsPriceUntilTheGridIsFull()
        {
            string save = HostRun.Returning("AlredyBuy", "1_1_1_1_1_1_1_1_1_1_0_0");
            // Slots 1 to 10 are full. The first two buys place level-1 guns in slots 11 and 12 at
            // 100 and then 111; the third finds no slot and shows the full-grid tip, so only two
            // buys are counted.
            string output = HostRun.Run("tap WxLogin; tap QuickPurchase; tap QuickPurchase; tap QuickPurchase", save);
            Assert.Contains("Synthesis/11/Gun/GameObject/LevelBg/LevelTxt: 1", output);
            Assert.Contains("Synthesis/12/Gun/GameObject/LevelBg/LevelTxt: 1", output);
            Assert.Contains("QuickPurchase/Text: 100 -> 111", output);
            Assert.Contains("QuickPurchase/Text: 111 -> 123", output);
            Assert.Contains("TipsPanel/Tip: The grid is full", output);
            Assert.Equal("1_1_1_1_1_1_1_1_1_1_1_1", HostRun.Saved(save, "AlredyBuy"));
            Assert.Equal("2", HostRun.Saved(save, "NumOfGunBuy_1"));
            // 100 and 111 paid, and at most a second's income of 10 to 12 coins earned meanwhile.
            Assert.InRange(decimal.Parse(HostRun.Saved(save, "CoinNumNow")), 289, 289 + 12);
        }

        [Fact]
        public void TooFewCoinsOpenTheCoinVideoFromLevelTwoElseTheTip()
        {
            // 50 coins cannot pay the 100 price; on this past-level-one save the coin video panel
            // opens with five tries left.
            string save = HostRun.Returning("CoinNumNow", "50");
            string output = HostRun.Run("tap WxLogin; tap QuickPurchase; tap VideoGet; wait 1", save);
            Assert.Contains("VideoGetCoinRetward/ResidueDegree: 剩余次数：5/5", output);
            Assert.Contains("VideoGetCoinRetward/RewardNum: 100", output);
            Assert.Contains("closed [VideoGetCoinRetward]", output);
            // The video adds 100: 50 + 100 = 150, plus up to two coins of income, and uses one
            // try, 5 to 4.
            Assert.InRange(decimal.Parse(HostRun.Saved(save, "CoinNumNow")), 150, 152);
            Assert.Equal("4", HostRun.Saved(save, "EveryDayRewardTime"));

            // With the day's tries used up.
            string today = "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_EveryDayReward";
            // A counter key for today's month and day, with no tries left, sends the shortfall to
            // the tip instead of the panel.
            output = HostRun.Run("tap WxLogin; tap QuickPurchase", HostRun.Returning("CoinNumNow", "50", today, "1", "EveryDayRewardTime", "0"));
            Assert.Contains("TipsPanel/Tip: Not enough coins or diamonds", output);
            Assert.DoesNotContain("VideoGetCoinRetward", output);
        }

        [Fact]
        public void DragMergesMovesSellsAndEquipsButKeepsTheLastTopGun()
        {
            string save = HostRun.Returning("AlredyBuy", "2_2_1_1_1_0_0_0_0_0_0_0", "MaxGunNow", "2", "useingGun", "2");
            // 3 onto 4 merges two level-1 guns into a level 2 in slot 4; 5 onto the empty slot 3
            // only moves; 1 onto 2 merges two level 2s into the new top level 3, opening NewGun,
            // whose reward adds 10 diamonds. Trashing slot 2, the only level 3, is refused;
            // trashing slot 4 sells its level 2; slot 3's level-1 gun is equipped.
            string output = HostRun.Run("tap WxLogin; drag 3 4; drag 5 3; drag 1 2; tap GetReward; wait 1; "
                + "drag 2 Trash; drag 4 Trash; drag 3 selectedGuns", save);
            Assert.Contains("Synthesis/4/Gun/GameObject/LevelBg/LevelTxt: 1 -> 2", output);
            Assert.Contains("opened [NewGun]", output);
            Assert.Contains("NewGun/Name: Desert Eagle", output);
            Assert.Contains("Top/DiamondsBG/DiamondsNum: 0 -> 10", output);
            Assert.Contains("TipsPanel/Tip: 背包内最高级枪，无法卖出", output);
            Assert.Contains("ModelNameBG/ModelName: Desert Eagle -> Pistol", output);
            // Hence slot 1 emptied by the merge, slot 2 at level 3, slot 3 at level 1, and slots 4
            // and 5 empty, after two merges.
            Assert.Equal("0_3_1_0_0_0_0_0_0_0_0_0", HostRun.Saved(save, "AlredyBuy"));
            Assert.Equal("3", HostRun.Saved(save, "MaxGunNow"));
            Assert.Equal("1", HostRun.Saved(save, "useingGun"));
            Assert.Equal("2", HostRun.Saved(save, "TimesOfSynthesis"));
            // The level-2 gun sold for its price of 300, over the coins earned meanwhile.
            Assert.InRange(decimal.Parse(HostRun.Saved(save, "CoinNumNow")), 800, 850);
        }

        [Fact]
        public void TopLevelGunsNeitherMergeByHandNorByTheAutoMerge()
        {
            string save = HostRun.Returning("AlredyBuy", "15_15_1_1_0_0_0_0_0_0_0_0", "MaxGunNow", "15");
            // Dragging one level-15 gun onto the other shows the no-next-level tip; the auto merge
            // joins only the level-1 pair, into slot 3, and leaves both level-15 guns in place.
            string output = HostRun.Run("tap WxLogin; wait 1; drag 1 2; tap AutomaticSynthesis; wait 2", save);
            Assert.Contains("TipsPanel/Tip: 暂无后续等级", output);
            Assert.Equal("15_15_2_0_0_0_0_0_0_0_0_0", HostRun.Saved(save, "AlredyBuy"));
        }

        [Fact]
        public void EachSecondTheGridsIncomeIsAddedAndCellsPopTheirProfit()
        {
            // Guns of level 1 and 2 earn 1 + 2 = 3 coins a second; the twelve half-second waits
            // let several per-second payouts print.
            string output = HostRun.Run("tap WxLogin; wait 1; wait 1; " + string.Concat(Enumerable.Repeat("wait 0.5; ", 12)) + "show", HostRun.Returning("AlredyBuy", "1_2_0_0_0_0_0_0_0_0_0_0", "MaxGunNow", "2"));
            Assert.Contains("Top/CoinBG/ReturnPerSecond = +3/秒", After(output, "[MainSynthesis]"));
            // Each second of waiting adds the grid's 1 + 2 coins.
            Assert.Contains(Regex.Matches(output, @"CoinNum: (\d+) -> (\d+)").Select(m => int.Parse(m.Groups[2].Value) - int.Parse(m.Groups[1].Value)), d => d == 3);
            // Each cell pops its own amount: +5 for the level-1 cell, +10 for the level-2 one.
            Assert.Contains("Synthesis/1/Gun/Profit: +5", output);
            Assert.Contains("Synthesis/2/Gun/Profit: +10", output);
        }

        [Fact]
        public void TimeAwayIsPaidAtTheIncomeRateCappedAtTheOfflineMaximumAndDoubledForTheAd()
        {
            // Two level-1 guns earn 2 coins a second; 100000 s away is capped at 7200 s, so 2 ×
            // 7200 = 14400, shown as 14.40K.
            string save = HostRun.Returning("AlredyBuy", "1_1_0_0_0_0_0_0_0_0_0_0", "lastProfitTime", Ago(100000));
            string output = HostRun.Run("tap WxLogin; wait 1; tap btnVideo; wait 1", save);
            // 2 coins a second for at most 7200 s.
            Assert.Contains("OfflineRetwardPanel/txtNum: 14.40K", output);
            Assert.Contains("closed [OfflineRetwardPanel]", output);
            // The ad doubles the payout: 500 + 2 × 14400 = 29300, plus a few coins of income.
            Assert.InRange(decimal.Parse(HostRun.Saved(save, "CoinNumNow")), 500 + 2 * 14400, 500 + 2 * 14400 + 6);

            // A gap under five minutes, as after a round, is paid at once for each of its seconds.
            save = HostRun.Returning("AlredyBuy", "1_1_0_0_0_0_0_0_0_0_0_0", "lastProfitTime", Ago(100));
            HostRun.Run("tap WxLogin; wait 1", save);
            Assert.InRange(decimal.Parse(HostRun.Saved(save, "CoinNumNow")), 500 + 2 * 100, 500 + 2 * 100 + 20);
        }

        [Fact]
        public void CoinsPaidOutByAnotherPanelStayWhenAGunIsSoldOrBoughtInTheSameSecond()
        {
            // 2 coins a second for 1000 s away, paid on closing the pop-up; a level-1 gun sells and costs 100.
            string save = HostRun.Returning("AlredyBuy", "1_1_0_0_0_0_0_0_0_0_0_0", "lastProfitTime", Ago(1000));
            // Closing the pop-up without the ad pays 2 × 1000 = 2000, and selling the level-1 gun
            // in slot 2 adds 100, so all of 500 + 2000 + 100 = 2600 must remain.
            HostRun.Run("tap WxLogin; wait 1; tap btnClose; drag 2 Trash", save);
            Assert.InRange(decimal.Parse(HostRun.Saved(save, "CoinNumNow")), 500 + 2000 + 100, 500 + 2000 + 100 + 20);

            save = HostRun.Returning("AlredyBuy", "1_1_0_0_0_0_0_0_0_0_0_0", "lastProfitTime", Ago(1000));
            // Buying instead pays 100: 500 + 2000 − 100 = 2400.
            HostRun.Run("tap WxLogin; wait 1; tap btnClose; tap QuickPurchase", save);
            Assert.InRange(decimal.Parse(HostRun.Saved(save, "CoinNumNow")), 500 + 2000 - 100, 500 + 2000 - 100 + 20);
        }

        [Fact]
        public void SecondOfflineRewardInOneRunShowsTheAmountItCredits()
        {
            GameHost host = Engine.SignedIn("AlredyBuy", "1_1_0_0_0_0_0_0_0_0_0_0");
            try
            {
                // One second of play before the clock is moved.
                host.Run(1);
                foreach (int away in new[] { 1000, 5000 })
                {
                    // Passes of 1000 s and then 5000 s; the second pass checks that a panel shown
                    // again in the same run displays the amount it then credits.
                    Away(host, away);
                    Assert.Contains("[OfflineRetwardPanel]", host.Show());
                    string amount = TimeMag.GetInstance.allearnnum;
                    // About 2 × away coins, with up to 60 over for the seconds the host has run.
                    Assert.InRange(decimal.Parse(amount), 2 * away, 2 * away + 60);
                    Assert.Contains("txtNum = " + StringArithmetic.GetInstance().TransformationCoin(amount, 2), host.Show());
                    decimal coins = decimal.Parse(UserFileData.GetInstance().GetStringForKey("CoinNumNow"));
                    host.Command("tap btnClose");
                    // Closing pays exactly that amount on top of the coins read just before, with
                    // up to two coins of income.
                    Assert.InRange(decimal.Parse(UserFileData.GetInstance().GetStringForKey("CoinNumNow")), coins + decimal.Parse(amount), coins + decimal.Parse(amount) + 2);
                }
            }
            finally { TimeServer.Clock = () => DateTimeOffset.UtcNow; }
        }

        // Moves the time server's clock on and runs until the game has heard of it.
        static void Away(GameHost host, double seconds)
        {
            // The offset adds to the clock's current lead over real time, so two calls of 61 s put
            // it 122 s ahead.
            double offset = (TimeServer.Clock() - DateTimeOffset.UtcNow).TotalSeconds + seconds;
            TimeServer.Clock = () => DateTimeOffset.UtcNow.AddSeconds(offset);
            // One second short of the new time, so a reading taken just after the move still
            // counts as heard.
            long target = DateTimeOffset.UtcNow.AddSeconds(offset).ToUnixTimeSeconds() - 1;
            // Steps a frame every 10 ms, at most 1000 times (about 10 s), until TimeMag's UTC time
            // reaches the target.
            for (int i = 0; i < 1000 && TimeMag.GetInstance.UtcTime < target; i++)
            {
                System.Threading.Thread.Sleep(10);
                PlayerLoop.Step(GameHost.Frame);
            }
            // Then a little over a second of game time, so the per-second work sees the new time.
            host.Run(1.1f);
        }

        [Fact]
        public void AutoMergeAfterAnAdMergesAllPairsAndIsFreeForFifteenMinutes()
        {
            string save = HostRun.Returning("AlredyBuy", "1_1_1_2_3_0_0_0_0_0_0_0", "MaxGunNow", "3");
            // After the ad the auto merge chains: 1 + 1 to 2, 2 + 2 to 3, 3 + 3 to 4. That is
            // three merges, leaving level 4 in slot 1 and the spare level 1 in slot 2. The
            // 15-minute free period starts, shown as 15:00 or already 14:xx, and one ad is counted
            // today.
            string output = HostRun.Run("tap WxLogin; wait 1; tap AutomaticSynthesis; wait 2", save);
            Assert.Matches(@"AutomaticSynthesisTime: 00:00:00 -> 00:1(5:00|4:\d\d)", output);
            Assert.Contains("Synthesis/1/Gun/GameObject/LevelBg/LevelTxt: 1 -> 4", output);
            Assert.Contains("opened [NewGun]", output);
            Assert.Equal("4_1_0_0_0_0_0_0_0_0_0_0", HostRun.Saved(save, "AlredyBuy"));
            Assert.Equal("3", HostRun.Saved(save, "TimesOfSynthesis"));
            Assert.Equal(1, Today(save, "WatchAd"));

            // Within the free period a second run merges 1 + 1 to 2 without another ad, so the
            // merge count reaches 4 and the ad count stays 1.
            HostRun.Edit(save, "AlredyBuy", "4_1_1_0_0_0_0_0_0_0_0_0");
            HostRun.Run("tap WxLogin; wait 1; tap AutomaticSynthesis; wait 2", save);
            Assert.Equal("4_2_0_0_0_0_0_0_0_0_0_0", HostRun.Saved(save, "AlredyBuy"));
            Assert.Equal("4", HostRun.Saved(save, "TimesOfSynthesis"));
            Assert.Equal(1, Today(save, "WatchAd"));
        }

        [Fact]
        public void RefillBoxComesEachMinuteAndTheAirdropBoxGivesItsPrizeForAnAd()
        {
            GameHost host = Engine.SignedIn();
            try
            {
                host.Run(1);
                Away(host, 61);
                // After 61 s away a refill box, 10001, fills the first empty slot, slot 2; tapping
                // it opens it into a level-1 gun.
                Assert.Equal("1_10001_0_0_0_0_0_0_0_0_0_0", UserFileData.GetInstance().GetStringForKey("AlredyBuy"));
                host.Command("tap 2/Gun");
                Assert.Contains("Synthesis/2/Gun/GameObject/LevelBg/LevelTxt = 1", host.Show());
                Assert.Equal("1_1_0_0_0_0_0_0_0_0_0_0", UserFileData.GetInstance().GetStringForKey("AlredyBuy"));

                // Up to 130 s of play until the airdrop box appears.
                for (int i = 0; i < 130 && host.Find("AirdropBox") == null; i++) host.Run(1);
                // A prize of a gun, claimed when the grid has since filled up.
                int seed = Enumerable.Range(0, 100).First(s => new System.Random(s).Next(0, 3) == 0);
                UnityEngine.Random.InitState(seed);
                host.Command("tap AirdropBox");
                Assert.Contains("RewardText = A free gun", host.Show());
                // A full grid of twelve guns, set before the claim: the prize is refused with a
                // tip and the box panel closes.
                UserFileData.GetInstance().SetStringForKey("AlredyBuy", "1_1_1_1_1_1_1_1_1_1_1_1");
                host.Command("tap GetReward");
                host.Run(0.3f);
                string shown = host.Show();
                Assert.Contains("Tip = Not enough empty slots", shown);
                Assert.DoesNotContain("[MaterialBox]", shown);
            }
            finally { TimeServer.Clock = () => DateTimeOffset.UtcNow; }
        }

        [Fact]
        public void EachRefillBoxOpensIntoItsOwnSlotAndASlotSetAnewDropsItsBox()
        {
            GameHost host = Engine.SignedIn();
            try
            {
                host.Run(1);
                Away(host, 61);
                Away(host, 61);
                // Two 61 s moves fill slots 2 and 3 with refill boxes.
                Assert.Equal("1_10001_10001_0_0_0_0_0_0_0_0_0", UserFileData.GetInstance().GetStringForKey("AlredyBuy"));
                // The later box opened first.
                host.Command("tap 3/Gun");
                Assert.Equal("1_10001_1_0_0_0_0_0_0_0_0_0", UserFileData.GetInstance().GetStringForKey("AlredyBuy"));

                // A box for a slot that holds a gun leaves the gun; a box emptied before it opens stays empty.
                EachSynthesis opened = host.Find("3/Gun").GetComponent<EachSynthesis>();
                // Passing 10001 and true for a slot that already holds a gun keeps level 1.
                opened.InitializationLevel(10001, true);
                Assert.Equal(1, opened.GetLevel());
                EachSynthesis box = host.Find("2/Gun").GetComponent<EachSynthesis>();
                // A box slot emptied before it opens is still empty 11 s later.
                box.InitializationLevel(0, true);
                host.Run(11);
                Assert.Equal(0, box.GetLevel());
            }
            finally { TimeServer.Clock = () => DateTimeOffset.UtcNow; }
        }

        [Fact]
        public void AutoMergeKeepsTheRefillBoxesInTheirSlotsAndAGunBoughtMeanwhile()
        {
            // Levels 1, empty, empty, 1, 1, with the EveryDayAutomaticSynthesis time set to now.
            GameHost host = Engine.SignedIn("AlredyBuy", "1_0_0_1_1_0_0_0_0_0_0_0", "EveryDayAutomaticSynthesis", Ago(0));
            try
            {
                host.Run(1);
                Away(host, 61);
                Away(host, 61);
                Assert.Equal("1_10001_10001_1_1_0_0_0_0_0_0_0", UserFileData.GetInstance().GetStringForKey("AlredyBuy"));
                // The merged guns are written a second after the tap; the gun bought before then takes the next empty slot.
                host.Command("tap AutomaticSynthesis");
                host.Command("tap QuickPurchase");
                host.Run(1);
                // Two of the three level-1 guns merge into a level 2 in slot 1 and slot 5 empties.
                // The boxes stay in slots 2 and 3, and the bought gun sits in slot 6, the first
                // empty slot when it was bought.
                Assert.Equal("2_10001_10001_1_0_1_0_0_0_0_0_0", UserFileData.GetInstance().GetStringForKey("AlredyBuy"));
            }
            finally { TimeServer.Clock = () => DateTimeOffset.UtcNow; }
        }

        [Fact]
        public void RandomUpgradeGivesTheUpgradedGunForTheAdOrElseThePlainOne()
        {
            GameHost host = Engine.SignedIn("AlredyBuy", "5_3_3_0_0_0_0_0_0_0_0_0", "MaxGunNow", "5", "CoinNumNow", "1000");
            // The first seed whose System.Random draw from 0 to 99 is at most 10;
            // UnityEngine.Random is seeded with it before each offer.
            int seed = Enumerable.Range(0, 1000).First(s => new System.Random(s).Next(0, 100) <= 10);

            // A merge of two level-3 guns offers level 4 or, for the ad, level 5.
            UnityEngine.Random.InitState(seed);
            // Merging two level-3 guns offers lv.5 as the second choice; taking it leaves slot 3
            // at 5 and slot 2 empty.
            host.Command("drag 2 3");
            Assert.Contains("GunTwo/Level = lv.5", host.Show());
            host.Command("tap SureUpgrade");
            host.Run(0.5f);
            Assert.Equal("5_0_5_0_0_0_0_0_0_0_0_0", UserFileData.GetInstance().GetStringForKey("AlredyBuy"));

            // A buy offers its gun or, for the ad, the next level, paid for once.
            string[] offered = { "", "" };
            // The same seed gives the same offer for both buttons: the ad choice places level + 1
            // and the plain one places level, each in the first empty slot, 2 and then 4.
            foreach (string button in new[] { "SureUpgrade", "ReturnBut" })
            {
                UnityEngine.Random.InitState(seed);
                host.Command("tap QuickPurchase");
                string shown = host.Show();
                // The level is the single character after the 18-character prefix "GunOne/Level =
                // lv.".
                int level = int.Parse(shown.Substring(shown.IndexOf("GunOne/Level = lv.") + 18, 1));
                Assert.Contains("GunTwo/Level = lv." + (level + 1), shown);
                decimal coins = decimal.Parse(UserFileData.GetInstance().GetStringForKey("CoinNumNow"));
                decimal price = DateManager.GetInstance.GetPrice(level);
                host.Command("tap " + button);
                host.Run(0.5f);
                offered[button == "SureUpgrade" ? 0 : 1] = "" + (button == "SureUpgrade" ? level + 1 : level);
                // Coins fall once by the plain gun's price either way, with up to 100 of income in
                // the half second.
                Assert.InRange(decimal.Parse(UserFileData.GetInstance().GetStringForKey("CoinNumNow")), coins - price, coins - price + 100);
            }
            Assert.Equal("5_" + offered[0] + "_5_" + offered[1] + "_0_0_0_0_0_0_0_0", UserFileData.GetInstance().GetStringForKey("AlredyBuy"));
        }

        [Fact]
        public void GunChoiceSetsAnOwnedGunInUseWithItsPreview()
        {
            GameHost host = Engine.SignedIn("AlredyBuy", "2_2_1_0_0_0_0_0_0_0_0_0", "MaxGunNow", "2");
            // Each preview camera's first child is a stand whose last child is the gun model on
            // show.
            Transform newGunStand = GameObject.Find("NewGunCamera").transform.GetChild(0);
            Transform choseStand = GameObject.Find("ChoseGunCamera").transform.GetChild(0);

            // Merging the two level-2 guns makes level 3, previewed as gun_3; Return hides the
            // preview camera.
            host.Command("drag 1 2");
            Assert.Contains("[NewGun]", host.Show());
            Assert.Equal("gun_3", newGunStand.GetChild(newGunStand.childCount - 1).name);
            host.Command("tap Return");
            Assert.False(newGunStand.parent.gameObject.activeSelf);

            host.Command("tap ModelNameBG");
            string shown = host.Show();
            Assert.Contains("NameOfGun = Desert Eagle", shown);
            Assert.Contains("Attack/Value = 36", shown);
            Assert.Contains("EffectiveRange/Value = 36", shown);
            Assert.Equal("gun_3", choseStand.GetChild(choseStand.childCount - 1).name);
            // OkBut on Uzi leaves the chooser open. Two steps left from Uzi reach Revolver,
            // previewed as gun_2, and OkBut then makes gun 2 the gun in use and closes the chooser
            // and its camera.
            host.Command("tap RightBut");
            host.Run(1);
            host.Command("tap OkBut");
            Assert.Contains("NameOfGun = Uzi", host.Show());
            host.Command("tap LeftBut");
            host.Run(1);
            host.Command("tap LeftBut");
            host.Run(1);
            Assert.Contains("NameOfGun = Revolver", host.Show());
            Assert.Equal("gun_2", choseStand.GetChild(choseStand.childCount - 1).name);
            host.Command("tap OkBut");
            shown = host.Show();
            Assert.DoesNotContain("[ChoseOtherGuns]", shown);
            Assert.Contains("ModelNameBG/ModelName = Revolver", shown);
            Assert.Equal(2, UserFileData.GetInstance().GetIntForKey("useingGun"));
            Assert.False(choseStand.parent.gameObject.activeSelf);
        }

        [Fact]
        public void StaminaRegeneratesIsBoughtWithDiamondsOrAnAdAndPlayNeedsIt()
        {
            // One period away gives one point (3 to 4) and starts the next period's countdown.
            string save = HostRun.Returning("PhysicalStrength", "3", "DiamondsNumNow", "25", "PhysicalTime", Ago(320),
                "ADrefection", "5", "DiamondADrefection", "3");
            // 320 s since the period started add one point and leave a countdown of 280 to 300 s.
            // Play with 4 points opens the stamina panel. The video adds 10 (4 to 14) and uses one
            // of 5 ad tries. Diamonds buy 30 for 20 (25 to 5, 14 to 44, past the cap) and use one
            // of 3 tries; the second diamond buy, with 5 diamonds left, fails.
            string output = HostRun.Run("tap WxLogin; wait 1; tap GeneralModel; tap VideoGet; wait 1; "
                + "tap PhysicalStrength; tap DiamondsGet; wait 1; tap PhysicalStrength; tap DiamondsGet", save);
            Match countdown = Regex.Match(output, @"PhysicalStrengthTime: (\d\d):(\d\d)");
            Assert.InRange(int.Parse(countdown.Groups[1].Value) * 60 + int.Parse(countdown.Groups[2].Value), 280, 300);
            Assert.Contains("opened [PhysicalInterface]", After(output, "PhysicalStrengthTime"));
            Assert.Contains("PhysicalStrengthNum: 4/30 -> 14/30", output);
            Assert.Contains("DiamondsNum: 25 -> 5", output);
            Assert.Contains("PhysicalStrengthNum: 14/30 -> 44/30", output);
            Assert.Contains("TipsPanel/Tip: Purchase successful", output);
            Assert.Contains("TipsPanel/Tip: Not enough coins or diamonds", output);
            Assert.Equal("4", HostRun.Saved(save, "ADrefection"));
            Assert.Equal("2", HostRun.Saved(save, "DiamondADrefection"));

            // Ten periods away fill up to the cap; Play takes its stamina and starts the period.
            save = HostRun.Returning("PhysicalStrength", "25", "PhysicalTime", Ago(3000));
            // 3000 s away lift 25 to the cap of 30 and no further.
            HostRun.Run("tap WxLogin; wait 1", save);
            Assert.Equal("30", HostRun.Saved(save, "PhysicalStrength"));
            // Play costs 5 (30 to 25) and sets PhysicalTime to now, checked within a minute either
            // side.
            HostRun.Run("tap WxLogin; wait 1; tap GeneralModel", save);
            Assert.Equal("25", HostRun.Saved(save, "PhysicalStrength"));
            Assert.InRange(long.Parse(HostRun.Saved(save, "PhysicalTime")), long.Parse(Ago(60)), long.Parse(Ago(-60)));

            // Play from above the cap (a reward's stamina) starts the period too.
            save = HostRun.Returning("PhysicalStrength", "32", "PhysicalTime", Ago(3000));
            // From 32, above the cap, Play still costs 5, leaving 27, and restarts the period.
            HostRun.Run("tap WxLogin; wait 1; tap GeneralModel", save);
            Assert.Equal("27", HostRun.Saved(save, "PhysicalStrength"));
            Assert.InRange(long.Parse(HostRun.Saved(save, "PhysicalTime")), long.Parse(Ago(60)), long.Parse(Ago(-60)));
        }

        [Fact]
        public void FirstStartGoesStraightIntoTheFirstLevel()
        {
            string save = HostRun.NewSave();
            // A new save opens the guide and already holds stamina 25 and a level record of 1.
            string output = HostRun.Run("tap WxLogin", save);
            Assert.Contains("opened [NoviceGuide]", output);
            Assert.Equal("25", HostRun.Saved(save, "PhysicalStrength"));
            Assert.Equal("1", HostRun.Saved(save, "RecordOfGeneralModel"));
        }

        [Fact]
        public void IdleHintsRedDotsAndTheFirstRunPanel()
        {
            Engine.Fresh();
            // The host is built by hand, not with SignedIn, so the state before sign-in can be
            // checked.
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", HostRun.Returning("AlredyBuy", "10_1_1_0_0_0_0_0_0_0_0_0", "MaxGunNow", "10"));
            GameHost host = new GameHost(TextWriter.Null);
            host.Start();
            // Before sign-in the first child of Manger is active and FistDandan is set.
            Assert.True(GameObject.Find("Manger").transform.GetChild(0).gameObject.activeSelf);
            Assert.True(UserFileData.GetInstance().GetBoolForKey("FistDandan"));
            host.Command("tap WxLogin");
            // After sign-in the red dots show on Task and SignIn but not yet on the daily gift
            // button.
            Assert.True(host.Find("Task/HaveOther") != null);
            Assert.True(host.Find("SignIn/HaveOther") != null);
            Assert.True(host.Find("DailyGifeBut/HaveOther") == null);

            // After 3 s without a tap the guide's hand pulses over the endless mode, open from level 5;
            // a tap hides it.
            host.Run(3.5f);
            Transform hand = host.Find("hand").transform;
            // A scale above 1 shows the pulse; a tap hides the hand, and half a second later the
            // daily gift dot appears.
            Assert.True(hand.localScale.x > 1);
            host.Command("tap AutomaticSynthesis");
            Assert.False(hand.gameObject.activeInHierarchy);
            host.Run(0.5f);
            Assert.True(host.Find("DailyGifeBut/HaveOther") != null);
        }

        [Fact]
        public void GuideHandStaysHiddenAfterARepeatedHintIsStopped()
        {
            Engine.Fresh();
            // A bare form from a placeholder, driven directly without UIManager.
            GameObject form = GameObject.Placeholder("NoviceGuide(Clone)");
            NoviceGuidePanel guide = form.AddComponent<NoviceGuidePanel>();
            guide.Display();
            Transform hand = form.transform.Find("hand");

            // A hint given again while the first still loops; a tap stops it.
            guide.MoveTweenEvent(Vector3.zero, Vector3.one);
            Engine.Frames(10);
            // The second hint starts while the first, 10 frames in, still loops.
            guide.MoveTweenEvent(Vector3.one, Vector3.zero);
            Engine.Frames(10);
            Messenger.Broadcast("StopMoveTweenJiaocheng");
            // 90 frames, 3 s, in which neither hint may show the hand again.
            Engine.Frames(90);
            Assert.False(hand.gameObject.activeSelf);

            // The same with the twinkle hint, checked after 60 frames, 2 s.
            guide.TwinkleTweenEvent(Vector3.zero);
            Engine.Frames(10);
            guide.TwinkleTweenEvent(Vector3.one);
            Engine.Frames(10);
            Messenger.Broadcast("StopTwinkleTweenJiaocheng");
            Engine.Frames(60);
            Assert.False(hand.gameObject.activeSelf);
        }
    }
}
