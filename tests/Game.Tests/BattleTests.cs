using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    // Rounds played through the host as typed commands; the fire button is held for a burst.
    public class BattleTests
    {
        // The last value printed for a text path, shown ("path = v") or changed ("path: a -> v").
        static string Text(string output, string path)
        {
            string line = output.Split('\n').Last(l => l.Contains(path + " = ") || l.Contains(path + ": ")).Trim();
            int at = Math.Max(line.LastIndexOf("= "), Math.Max(line.LastIndexOf(": "), line.LastIndexOf("> ")));
            return line.Substring(at + 2);
        }

        static decimal Times(string output, string path)
        {
            return decimal.Parse(Text(output, path).Replace("X ", ""), CultureInfo.InvariantCulture);
        }

        // An amount as the game shows it: up to three digits as they are, else thousands cut to two
        // decimals ("1.65K").
        static string Shown(decimal n)
        {
            return n < 1000 ? n.ToString() : (Math.Floor(n / 10) / 100).ToString("0.00", CultureInfo.InvariantCulture) + "K";
        }

        // On a fresh save the sign-in goes straight into level 1.
        const string Win = "tap WxLogin; wait 3; hold Shoot 200; wait 3; show";

        [Fact]
        public void HeldFireWinsTheLevelAndItsRewardUnlocksTheNext()
        {
            string save = HostRun.NewSave();
            string output = HostRun.Run(Win + "; tap Reward; show", save);
            Assert.Contains("GamePanel/Levels/Now/Text: 1", output);
            Assert.Contains("GamePanel/BulletsNum: 12/12", output);
            Assert.Contains("Successful/CoinNum = 500", output);
            Assert.Contains("AllProfitGam/AllDiamonds = 5", output);
            string main = output.Substring(output.LastIndexOf("[MainSynthesis]"));
            Assert.Contains("GeneralModel/LevelNum = 第2关", main);
            Assert.Contains("PhysicalStrengthNum = 25/30", main);
            // 500 coins, plus a tenth a headshot, times 1.5 without a hit taken; on the main panel
            // the grid's pistol adds a coin a second.
            Dictionary<string, string> data = HostRun.Saved(save);
            decimal blowUp = Times(output, "BlowUpNum");
            // No key when no shot hit a head.
            data.TryGetValue("HeadBoomKill", out string heads);
            Assert.Equal(1 + 0.1m * int.Parse(heads ?? "0"), blowUp);
            decimal reward = Math.Round(500 * blowUp * Times(output, "BeWithoutAffectNum"));
            Assert.Contains("AllProfitGam/AllCoin = " + Shown(reward), output);
            Assert.InRange(decimal.Parse(data["CoinNumNow"]), 500 + reward, 500 + reward + 2);
            Assert.Equal("5", data["DiamondsNumNow"]);
            Assert.Equal("2", data["RecordOfGeneralModel"]);
            Assert.Equal(3 + 5 + 6, int.Parse(data["monsterKill"]));
        }

        [Fact]
        public void AimingBackAfterEachBurstWinsLevelThree()
        {
            // The recoil climbs while the fire button is held; after each burst the pointer swings
            // to the corner where the view stops (40 degrees right, 70 down), then back to straight ahead.
            string save = HostRun.Returning("RecordOfGeneralModel", "3", "AlredyLockMap", "3");
            string output = HostRun.Run("tap WxLogin; tap GeneralModel; wait 3; "
                + string.Concat(Enumerable.Repeat("hold Shoot 4; aim 2000 -3000; aim -480 2068; ", 30)) + "wait 3; tap Reward; wait 2", save);
            Assert.Contains("GamePanel/Levels/Now/Text: 3", output);
            Assert.Contains("GameOver/AllProfitGam/AllCoin", output);
            Assert.DoesNotContain("Mission failed", output);
            // Every third level's reward comes after a full-screen ad.
            string log = File.ReadAllText(Path.Combine(save, "Player.log"));
            Assert.Contains("GA.FinishLevel(30003)", log);
            Assert.Contains("show full-screen video ad", log);
        }

        [Fact]
        public void TheWheelMultipliesTheWinReward()
        {
            string save = HostRun.NewSave();
            string output = HostRun.Run(Win + "; tap TenfoldReward; wait 5; tap Get; show", save);
            Assert.Contains("opened [TurntablePanel]", output);
            Assert.Contains("closed [TurntablePanel]", output);
            Assert.Contains("GeneralModel/LevelNum = 第2关", output.Substring(output.LastIndexOf("[MainSynthesis]")));
            Dictionary<string, string> data = HostRun.Saved(save);
            int multiple = int.Parse(data["DiamondsNumNow"]) / 5;
            Assert.Contains(multiple, new[] { 2, 3, 4, 5, 6, 10 });
            decimal reward = Math.Round(500 * Times(output, "BlowUpNum") * Times(output, "BeWithoutAffectNum"));
            Assert.InRange(decimal.Parse(data["CoinNumNow"]), 500 + reward * multiple, 500 + reward * multiple + 2);
        }

        [Fact]
        public void MonstersKillThePlayerWhoIsRevivedOnceThenLeaves()
        {
            string save = HostRun.NewSave();
            string output = HostRun.Run("tap WxLogin; wait 60; show; tap Resurrection; wait 40; tap LeaveBattlefield; show", save);
            Assert.Contains("False/FailTips = Mission failed", output);
            // Killed, revived (the result closes), killed again once the revive's shield is over.
            int died = output.IndexOf("opened [GameOver]"), revived = output.IndexOf("closed [GameOver]");
            Assert.True(died < revived && revived < output.IndexOf("opened [GameOver]", revived));
            string main = output.Substring(output.LastIndexOf("[MainSynthesis]"));
            Assert.Contains("GeneralModel/LevelNum = 第1关", main);
            Assert.Contains("PhysicalStrengthNum = 25/30", main);
            Assert.Equal("1", HostRun.Saved(save, "RecordOfGeneralModel"));
        }

        [Fact]
        public void SupportsPauseAndStaminaRunOutAfterSixStarts()
        {
            string save = HostRun.NewSave();
            string leave = "; tap GeneralModel; tap ClosePanel; tap main";
            string output = HostRun.Run("tap WxLogin; wait 3; tap supportButThree; wait 4; show; "
                + "wait 3; tap supportButTwo; hold Shoot 8; show; tap ClosePanel; tap Shack; tap Start; tap ClosePanel; tap main"
                + string.Concat(Enumerable.Repeat(leave, 5)) + "; tap GeneralModel; show", save);
            string[] shown = output.Split("\n[GamePanel]\n");
            // The bomb clears the first wave; unlimited ammo keeps the clip full while the second is shot at.
            Assert.Contains("SurplusBGNameText = Wave 2", shown[1]);
            Assert.Contains("BulletsNum = 12/12", shown[2]);
            Assert.True(int.Parse(HostRun.Saved(save, "monsterKill")) > 3);
            Assert.Equal("1", HostRun.Saved(save, "Shock"));
            Assert.Equal(7, output.Split("opened [suspendPanel]").Length - 1);
            Assert.Contains("[PhysicalInterface]", output.Substring(output.LastIndexOf("[MainSynthesis]")));
        }

        [Fact]
        public void EndlessModeOpensWithALevelFiveGunAndPaysItsRun()
        {
            Assert.Contains("TipsPanel/Tip: Endless mode unlocks with a better gun", HostRun.Run("tap WxLogin; tap InfinitePatterns", HostRun.Returning()));
            string save = HostRun.Returning("AlredyBuy", "5_0_0_0_0_0_0_0_0_0_0_0", "MaxGunNow", "5", "useingGun", "5");
            string output = HostRun.Run("tap WxLogin; tap InfinitePatterns; wait 3; show; hold Shoot 60; wait 120; show; tap Reward; show", save);
            Assert.Contains("BulletsNum = 30/30", output);
            Assert.Contains("SurplusText = 8/8", output);
            Assert.DoesNotContain("Levels/Now", output);
            Dictionary<string, string> data = HostRun.Saved(save);
            data.TryGetValue("RecordOfInfinitePatterns", out string best);
            int kills = int.Parse(best ?? "0");
            int wave = int.Parse(Text(output, "SurplusBGNameText").Replace("Wave ", "")) - 1;
            // Kills times the wave's coin coefficient (5, 10, 15 ...), times the headshot bonus.
            decimal reward = Math.Round(kills * 5 * (wave + 1) * Times(output, "BlowUpNum"), MidpointRounding.AwayFromZero);
            Assert.Contains("AllProfitGam/AllCoin = " + Shown(reward), output);
            Assert.Contains("InfinitePatterns/MaxBest = " + kills, output.Substring(output.LastIndexOf("[MainSynthesis]")));
            Assert.Equal("20", data["PhysicalStrength"]);
        }
    }
}
