using System.IO;
using System.Linq;
using GameFrameWork;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The rules a round rests on, checked inside a game started in this process.
    public class BattleRuleTests
    {
        // A game signed in: on a fresh save the first start goes straight into level 1, on the
        // given save (past the first start) to the main panel.
        static GameHost Game(string save = null)
        {
            Engine.Fresh();
            if (save != null) System.Environment.SetEnvironmentVariable("GAME_DATA_DIR", save);
            GameHost host = new GameHost(TextWriter.Null);
            host.Start();
            // Time stands still for the main panel: no coins a second from the merge grid.
            Object.FindObjectOfType<TimeMag>().enabled = false;
            host.Command("tap WxLogin");
            return host;
        }

        static long nextId = 1000;

        // A monster put in the round the way MonsterManager spawns one.
        static MonsterCharacter Spawn(string id, Vector3 at)
        {
            string model = ModelCsvDate.Getinstance().ValueGet(LevelOfGameDate.Getinstan().getValueWithEnemy(id, LevelOfGameDate.EnemyHorDate.ModelName), ModelCsvDate.TagOfCSV.Name);
            GameObject go = MonsterManager.Instance.gameObject.CreateLocalChild(FactoryManager.assetFactory.EnemyGameObj(model));
            MonsterCharacter monster = go.AddComponent<MonsterCharacter>();
            monster.Init(id, ++nextId);
            monster.SetAttackActive(true);
            MonsterManager.Instance.monsterDic[nextId] = monster;
            go.transform.position = at;
            return monster;
        }

        // One shot along the camera's forward, the recoil of earlier shots undone first.
        static void Shoot()
        {
            Object.FindObjectOfType<FPH_Player_MouseRotator>().resetCamera();
            PlayerMag.Instance.Shoot();
        }

        [Fact]
        public void ShotsDealHeadshotAndFalloffDamageAndTheSniperPiercesThree()
        {
            GameHost host = Game();
            // The pistol: 20 a hit, twice that on the head; past 32 units half, head or not.
            MonsterCharacter zombie = Spawn("20001", new Vector3(0, 0, 10));
            Shoot();
            Assert.Equal(40, zombie.BloodNum);
            zombie.transform.position = new Vector3(0, -2, 40);
            Shoot();
            Assert.Equal(30, zombie.BloodNum);
            zombie.transform.position = new Vector3(0, 0, 40);
            Shoot();
            Assert.Equal(20, zombie.BloodNum);
            Assert.Contains(host.Log, l => l.Contains("currentActivity.Vibrate(20)"));
            UserFileData.GetInstance().SetBoolForKey("Shock", true);
            int vibrations = host.Log.Count(l => l.Contains("Vibrate"));
            zombie.transform.position = new Vector3(0, -2, 10);
            Shoot();
            Assert.Equal(-20, zombie.BloodNum);
            Assert.Equal(vibrations, host.Log.Count(l => l.Contains("Vibrate")));
            Assert.Equal(CharacterBase.StatusType.Death, zombie.currentStatusType);
            Assert.Equal(1, UserFileData.GetInstance().GetIntForKey("monsterKill"));
            Assert.Equal(1, UserFileData.GetInstance().GetIntForKey("20001"));
            Assert.Equal(1, UserFileData.GetInstance().GetIntForKey("HeadBoomKill"));
            Assert.Equal("8/12", GameObject.Find("BulletsNum").GetComponent<UnityEngine.UI.Text>().text);

            // The sniper rifle's 402 goes through three monsters in a row, not the fourth.
            host.Command("wait 1");
            GunMag.Getinstance().SetLevel(11);
            MonsterCharacter[] row = new[] { 5, 8, 11, 14 }.Select(z => Spawn("20001", new Vector3(0, 0, z))).ToArray();
            Shoot();
            Assert.Equal(new[] { -342, -342, -342, 60 }, row.Select(m => m.BloodNum));
            Assert.All(row, m => Assert.True(m.mTransBody.gameObject.activeSelf));
        }

        [Fact]
        public void WavesSpawnTheLevelTableInOrder()
        {
            GameHost host = Game(HostRun.Returning());
            host.Command("tap GeneralModel");
            // Level 2: four zombies, one each 1.5 s after the 2 s between waves.
            host.Command("wait 1.5");
            Assert.Empty(MonsterManager.Instance.monsterDic);
            host.Command("wait 6");
            Assert.Equal(new[] { "20001", "20001", "20001", "20001" }, MonsterManager.Instance.monsterDic.Values.Select(m => m.resID));
            // Its third wave: runners, then birds at the flying spawn area; there is no fourth.
            MonsterManager.Instance.Stop();
            int count = 0;
            Assert.True(MonsterManager.Instance.StartByWave(3, ref count));
            Assert.Equal(6, count);
            host.Command("wait 9");
            Assert.Equal(new[] { "20002", "20002", "20002", "20002", "20005", "20005" }, MonsterManager.Instance.monsterDic.Values.Select(m => m.resID));
            Assert.All(MonsterManager.Instance.monsterDic.Values.Skip(4), m => Assert.Equal(MonsterCharacter.MonsterType.Fly, m.monsterType));
            Assert.False(MonsterManager.Instance.StartByWave(4, ref count));
        }

        [Fact]
        public void BurstMonsterBlastReachesOnlyItsAttackDistance()
        {
            GameHost host = Game();
            // The bomber's attack distance is 4: it hurts the zombie 3 away and the player, not
            // the zombie 10 away.
            MonsterCharacter bomber = Spawn("20015", new Vector3(0, 0, 3));
            MonsterCharacter near = Spawn("20001", new Vector3(0, 0, 6));
            MonsterCharacter far = Spawn("20001", new Vector3(0, 0, 13));
            // Its attack sets it off; a shot that hits it then does not stop the blast.
            bomber.Attack();
            bomber.BeAttack(20, false);
            Assert.Equal(CharacterBase.StatusType.Death, bomber.currentStatusType);
            host.Command("wait 1.5");
            Assert.Equal(60 - 100, near.BloodNum);
            Assert.Equal(60, far.BloodNum);
            Assert.False(MonsterManager.Instance.monsterDic.ContainsValue(bomber));
            Assert.False(PlayerMag.Instance.gamePanelMag.BeWithoutAffect);
        }

        [Fact]
        public void TheHeldTriggerFiresOnlyWithAMonsterInSight()
        {
            GameHost host = Game();
            // A monster whose model has no head, 45 degrees to the right of the aim.
            MonsterCharacter monster = Spawn("20001", new Vector3(10, 0, 10));
            monster.mTransHead = null;
            host.Command("hold Shoot 1");
            Assert.Equal("12/12", GameObject.Find("BulletsNum").GetComponent<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void AMonsterWalksToWhereThePlayerStands()
        {
            GameHost host = Game();
            // The player 30 units behind the world's origin; a zombie (reach 3) spawned 2 units
            // past it walks to him once its spawn clip is over, instead of attacking from there.
            PlayerMag.Instance.mTran.position = new Vector3(0, 0, -30);
            MonsterCharacter zombie = Spawn("20001", new Vector3(0, 0, 2));
            host.Command("wait 1.5");
            Assert.Equal(CharacterBase.StatusType.Walk, zombie.currentStatusType);
        }

        [Fact]
        public void WinRewardCountsHeadshotsAndHitsAndEveryThirdLevelShowsAnAdFirst()
        {
            GameHost host = Game();
            GamePanelMaag panel = PlayerMag.Instance.gamePanelMag;
            panel.BlowUpNum = 3;
            panel.BeWithoutAffect = false;
            PlayerMag.Instance.GameOver(true);
            host.Command("wait 2.5");
            host.Command("tap Reward");
            // 500 coins times 1.3 for three headshots, no bonus after a hit; 5 diamonds.
            Assert.Equal("1150", UserFileData.GetInstance().GetStringForKey("CoinNumNow"));
            Assert.Equal("5", UserFileData.GetInstance().GetStringForKey("DiamondsNumNow"));
            Assert.Equal(2, UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel"));

            UserFileData.GetInstance().SetIntForKey("RecordOfGeneralModel", 3);
            host.Command("tap GeneralModel");
            PlayerMag.Instance.GameOver(true);
            host.Command("wait 2.5");
            Assert.True(host.Tap("Reward"));
            Assert.Equal("1150", UserFileData.GetInstance().GetStringForKey("CoinNumNow"));
            host.Run(0.3f);
            // 4500 coins times 1.5 without a hit, paid once the full-screen ad is over.
            Assert.Contains(host.Log, l => l.Contains("FullAd_AdShow"));
            Assert.Equal("7900", UserFileData.GetInstance().GetStringForKey("CoinNumNow"));
            Assert.Equal(4, UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel"));
        }

        [Fact]
        public void EndlessRewardIsPaidOnceAndAHundredKillsUnlockAMap()
        {
            GameHost host = Game();
            PlayerMag.Instance.GameOver(true);
            host.Command("wait 2.5");
            // A level-5 gun opens endless mode on the main panel the reward returns to.
            UserFileData.GetInstance().SetStringForKey("AlredyBuy", "5_0_0_0_0_0_0_0_0_0_0_0");
            UserFileData.GetInstance().SetIntForKey("MaxGunNow", 5);
            host.Command("tap Reward");
            Assert.Equal("1250", UserFileData.GetInstance().GetStringForKey("CoinNumNow"));
            host.Command("tap InfinitePatterns");
            GamePanelMaag panel = PlayerMag.Instance.gamePanelMag;
            Assert.True(panel.IsEndless);
            panel.endlessKillNum = 100;
            panel.WaveNumber = 2;
            PlayerMag.Instance.GameOver();
            // 100 kills times wave 2's 15 coins, credited when the result opens.
            Assert.Equal("2750", UserFileData.GetInstance().GetStringForKey("CoinNumNow"));
            Assert.Equal(100, UserFileData.GetInstance().GetIntForKey("RecordOfInfinitePatterns"));
            Assert.Equal(3, UserFileData.GetInstance().GetIntForKey("AlredyLockMap"));
            host.Command("wait 2.5");
            host.Command("tap Reward");
            Assert.Equal("2750", UserFileData.GetInstance().GetStringForKey("CoinNumNow"));
            Assert.Contains("InfinitePatterns/MaxBest = 100", host.Show());

            // The wheel after a run of 7 kills in wave 1 (5 coins each) multiplies the run's 35,
            // paid on top of them, not the level's 750 from before.
            host.Command("tap InfinitePatterns");
            panel.endlessKillNum = 7;
            panel.WaveNumber = 0;
            PlayerMag.Instance.GameOver();
            host.Command("wait 2.5");
            host.Command("tap TenfoldReward");
            host.Command("wait 5");
            host.Command("tap Get");
            decimal won = decimal.Parse(UserFileData.GetInstance().GetStringForKey("CoinNumNow")) - 2750 - 35;
            Assert.Contains(won / 35, new[] { 2m, 3m, 4m, 5m, 6m, 10m });
        }
    }
}
