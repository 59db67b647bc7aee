/*
 * Drives the end-of-battle panel, which has three outcomes: a general-mode win, a general-mode
 * loss, and the end of an endless run. Display runs every time the panel opens. The first call
 * caches the child widgets, localizes the titles, wires the buttons, reads the two multiplier
 * rates from config and starts a looping pulse on the tenfold button. Each call then pauses the
 * monsters and picks a branch. ShowSucessfuPanel and endlessShow fill Coin, Diamonds and AllCoin,
 * and EventReward and EventTenfoldReward later read those fields, so a show method must run before
 * either button is clicked.
 */
using GameFrameWork;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameOverPanelMag : BaseUIForm {

	private GameScript gameScripts;

	/// <summary>
	/// Guards the one-time lookup and wiring in Display, so listeners on Resurrection,
	/// LeaveBattlefield and TenfoldReward are added only once.
	/// </summary>
	private bool isFirstOpenPanel = false;

	private GameObject FalsePanel, SucessfulPanel;

	private Button Resurrection, LeaveBattlefield;

	private Text CoinNum, DiamondsNum, BeWithoutAffectNum, BlowUpNum, AllProfitCoin, AllProfitDiamonds, CoinTittleText, DiamondTittleText,
								BlowUpTittleText, BeWithoutAffecTittleText, AllProfitTittleText, m_FailTips;

	private Button Reward, TenfoldReward;

	/// <summary>
	/// AllCoin is the coin total after multipliers; Coin is the unmultiplied level reward.
	/// </summary>
	private decimal Coin, Diamonds, AllCoin;

	private PlayerMag playerMag;

	private GamePanelMaag gamePanelMag;

	/// <summary>
	/// The two *FloatDate values are per-unit rates read from config; BlowUpFloat and
	/// BeWithoutAffect are the multipliers built from them for the current result.
	/// </summary>
	private decimal BeWithoutAffectFloatDate, BlowUpFloatDate, BeWithoutAffect, BlowUpFloat;

	private GameObject BeWithoutAffectGam;

	public override void Display () {
		base.Display ();
		if (!isFirstOpenPanel) {
			gameScripts = GameScript.Instance;
			isFirstOpenPanel = true;
			GameObject Child = gameObject;
			FalsePanel = GameTool.GetTheChildComponent<Image> (Child, "False").gameObject;
			SucessfulPanel = GameTool.GetTheChildComponent<Image> (Child, "Successful").gameObject;
			Resurrection = GameTool.GetTheChildComponent<Button> (FalsePanel, "Resurrection");
			LeaveBattlefield = GameTool.GetTheChildComponent<Button> (FalsePanel, "LeaveBattlefield");
			CoinNum = GameTool.GetTheChildComponent<Text> (SucessfulPanel, "CoinNum");
			DiamondsNum = GameTool.GetTheChildComponent<Text> (SucessfulPanel, "DiamondsNum");
			BeWithoutAffectNum = GameTool.GetTheChildComponent<Text> (SucessfulPanel, "BeWithoutAffectNum");
			BlowUpNum = GameTool.GetTheChildComponent<Text>(SucessfulPanel, "BlowUpNum");
			m_FailTips = GameTool.GetTheChildComponent<Text>(FalsePanel, "FailTips");
			Reward = GameTool.GetTheChildComponent<Button>(SucessfulPanel, "Reward");
            TenfoldReward = GameTool.GetTheChildComponent<Button>(SucessfulPanel, "TenfoldReward");
			BeWithoutAffectGam = GameTool.GetTheChildComponent<RectTransform> (SucessfulPanel, "BeWithoutAffect").gameObject;
			CoinTittleText = GameTool.GetTheChildComponent<Text> (SucessfulPanel, "GetCoin");
			DiamondTittleText = GameTool.GetTheChildComponent<Text> (SucessfulPanel, "GetDiamonds");
			BlowUpTittleText = GameTool.GetTheChildComponent<Text> (BlowUpNum.transform.parent.gameObject, "GetDiamonds");
			BeWithoutAffecTittleText = GameTool.GetTheChildComponent<Text> (BeWithoutAffectGam, "GetDiamonds");
			AllProfitTittleText = GameTool.GetTheChildComponent<Text> (SucessfulPanel, "All");
			CoinTittleText.text = TextCsvDate.Getinstance ().TextValue ("80036");
			DiamondTittleText.text = TextCsvDate.Getinstance ().TextValue ("80037");
			BlowUpTittleText.text = TextCsvDate.Getinstance ().TextValue ("80038");
			BeWithoutAffecTittleText.text = TextCsvDate.Getinstance ().TextValue ("80039");
			AllProfitTittleText.text = TextCsvDate.Getinstance ().TextValue ("80040");
			// Revival runs only inside the rewarded-ad callback, so closing the ad without that
			// callback firing leaves the player dead.
			Resurrection.onClick.AddListener (delegate () {
				ADSSdkManager.Instance.ShowRewardAd(()=>{
                    eventOFResurrection ();
                    StatisticalEvents.GetInstance().EventCall("RevivalAdvertisement");
                    SoundManager.Instance.SwitchMusic(120046);
                });
                
			});
			LeaveBattlefield.onClick.AddListener (EventLeaveBattlefield);
			TenfoldReward.onClick.AddListener (delegate () {
                ADSSdkManager.Instance.ShowRewardAd(()=>{
                    EventTenfoldReward();
                    StatisticalEvents.GetInstance().EventCall("ClickDouble");
                });
		});
			playerMag = GameObject.FindGameObjectWithTag ("Player").GetComponent <PlayerMag> ();
			gamePanelMag = transform.parent.GetComponentInChildren <GamePanelMaag> ();
			GameObject AllProfit = GameTool.GetTheChildComponent<RectTransform>(Child, "AllProfitGam").gameObject;
			AllProfitCoin = GameTool.GetTheChildComponent<Text> (AllProfit, "AllCoin");
			AllProfitDiamonds = GameTool.GetTheChildComponent<Text> (AllProfit, "AllDiamonds");
			BeWithoutAffectFloatDate = decimal.Parse (ConfigXlsDate.Getinstan ().ValueOfID (ConfigXlsDate.Column.BeWithoutAffectFloat));
			BlowUpFloatDate = decimal.Parse (ConfigXlsDate.Getinstan ().ValueOfID (ConfigXlsDate.Column.BlowUpFloat));
            // The button scales to 1.1 over 0.5s; the callback then starts a separate 0.5s shrink
            // back to 1, which runs during the 1s interval. SetLoops(-1) repeats the whole
            // sequence without end.
            DOTween.Sequence().Append(TenfoldReward.transform.DOScale(1.1f, 0.5f)).AppendCallback(delegate
            {
                TenfoldReward.transform.DOScale(1, 0.5f);
            }).AppendInterval(1f).SetLoops(-1);
        }
        // Monsters stay paused while the panel is open; eventOFResurrection unpauses them.
        BaseMonoInstance<MonsterManager>.Instance.SetPauseStatus(true);
        // Reward is hidden on every open and shown two seconds later by the OpenReward invoke in
        // the win or endless branch. On a general-mode loss it stays hidden.
        Reward.gameObject.SetActive(false);
        if (gameScripts.isSuccessfui) {
			Invoke ("OpenReward", 2f);
			// Display runs on every open, so old listeners are cleared first; otherwise one click
			// would credit the reward once per earlier display.
			Reward.onClick.RemoveAllListeners ();
            // The full-screen ad gates the reward on every nonzero level record divisible by 3
            // whose "AdWatchFinish_" flag is unset. For example, records 3 and 6 go through the
            // ad, while 0 and 4 credit directly.
            if (!UserFileData.GetInstance().GetBoolForKey("AdWatchFinish_" + UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel")) && UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel") % 3==0 && UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel")!=0)
            {
                Reward.onClick.AddListener(delegate ()
                {
                    FullScreenAdShow.Instance.ShowRewardAd(EventReward);
                });
                StatisticalEvents.GetInstance().EventCall("FullScreen");
            }
            else
            {
                Reward.onClick.AddListener(EventReward);
            }
			// The analytics id is 30000 plus the level record, so level 5 reports "30005".
			StatisticalEvents.GetInstance().FinishLevel((30000 + UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel")).ToString ());
			FalsePanel.SetActive (false);
			SucessfulPanel.SetActive (true);
			// ShowSucessfuPanel reads RecordOfGeneralModel, so it must run before the increment
			// below to price the level just finished.
			ShowSucessfuPanel ();
			UserFileData.GetInstance().SetIntForKey("RecordOfGeneralModel", UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel") + 1);
			return;
		}
		// Losses outside endless mode show the fail panel. An endless run always ends on the
		// success panel with its earnings.
		if (!gamePanelMag.IsEndless) {
			FalsePanel.SetActive (true);
			SucessfulPanel.SetActive (false);
			StatisticalEvents.GetInstance ().FailLevel ((30000 + UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel")).ToString ());
			m_FailTips.text = TextCsvDate.Getinstance ().TextValue ("80090");
        }
		else {
			SoundManager.Instance.SwitchMusic (120046);
			Reward.onClick.RemoveAllListeners ();
			// In endless mode the rewards are already credited by endlessShow, so Reward only
			// leaves.
			Reward.onClick.AddListener (EventLeaveBattlefield);
			endlessShow ();
			FalsePanel.SetActive (false);
			SucessfulPanel.SetActive (true);
		}
	}

    private void OpenReward()
    {
        if (!Reward.gameObject.activeSelf)
        {
            Reward.gameObject.SetActive(true);
        }
    }

	/// <summary>
	/// 一般模式的结束界面信息
	/// </summary>
	void ShowSucessfuPanel () {
		BeWithoutAffectGam.SetActive (true);
		int Model = UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel");
		// Coin and diamond rewards come from the level table, indexed by the current level record.
		Coin = decimal.Parse (LevelOfGameDate.Getinstan ().ValveOfNum (Model, LevelOfGameDate.HorizontalDate.SucceCoin));
		Diamonds = decimal.Parse (LevelOfGameDate.Getinstan ().ValveOfNum (Model, LevelOfGameDate.HorizontalDate.SucceDiamonds));
		string From = DateManager.GetInstance.ChangeCompany (Coin, 2);  
		string DiamondFrom = DateManager.GetInstance.DiamondsNum (Diamonds, 2);
		// For example, 3 blow-ups at a rate of 0.1 give 1 + 3 × 0.1 = 1.3.
		BlowUpFloat = decimal.One + (decimal)gamePanelMag.BlowUpNum * BlowUpFloatDate;
		BeWithoutAffect = decimal.One;
		if (gamePanelMag.BeWithoutAffect) {
			BeWithoutAffect = decimal.One + BeWithoutAffectFloatDate;
			BeWithoutAffectNum.text = "X " + BeWithoutAffect;
		} else {
			BeWithoutAffectNum.text = "X 1";
		}
		BlowUpNum.text = "X " + BlowUpFloat;
		CoinNum.text = From;
		DiamondsNum.text = DiamondFrom;
		// Only coins take the multipliers; diamonds are shown and credited unchanged. For example,
		// 1000 coins × 1.3 × 1.5 goes to DateManager.integer as 1950.
		AllCoin = DateManager.GetInstance.integer (Coin * BlowUpFloat * BeWithoutAffect);
		AllProfitDiamonds.text = DiamondFrom;
		AllProfitCoin.text = DateManager.GetInstance.ChangeCompany (AllCoin, 2);
	}


	/// <summary>
	/// 点击复活
	/// </summary>
	private void eventOFResurrection () {
        Messenger.Broadcast("WatchVideoThisDay");
        GunMag.Getinstance().SetLevel(UserFileData.GetInstance().GetIntForKey("useingGun"), true);
        playerMag.ResetBlood();
        PlayerMag.canBeControlled = true;
        gameScripts.IsGameOver = false;
        // The panel closes before the monsters unpause and the shield message is sent.
        UIManager.GetInstance().CloseUIForms("GameOver");
		BaseMonoInstance <MonsterManager>.Instance.SetPauseStatus (false);
        Messenger.Broadcast("ResurrectionShield");

    }

	/// <summary>
	/// 点击离开战场
	/// </summary>
	private void EventLeaveBattlefield() {
		GameScript.Instance.RestoreInitial ();
	}

	/// <summary>
	/// 将收益奖励至玩家账户
	/// </summary>
	private void EventReward() {
		// The coin balance is a decimal stored as a string: it is parsed, increased by AllCoin and
		// written back. The diamond amount goes through DateManager.SetDiamonds.
		UserFileData.GetInstance().SetStringForKey("CoinNumNow", (decimal.Parse(UserFileData.GetInstance().GetStringForKey("CoinNumNow")) + AllCoin).ToString());
		Messenger.Broadcast("ChangeCoin");
		DateManager.GetInstance.SetDiamonds (Diamonds.ToString ());
		Messenger.Broadcast("ChangeDiamonds");
		// Leaving happens only after both balances are written and their change messages are sent.
		EventLeaveBattlefield ();
	}


	/// <summary>
	/// 打开转盘获取倍数奖励
	/// </summary>
	private void EventTenfoldReward() {
		SoundManager.Instance.PlayAudioOnce (120101, null, 1f, false);
		Messenger.Broadcast("WatchVideoThisDay");
		UIManager.GetInstance().ShowUIForms("TurntablePanel", "uilayer_1");
		// Listeners get the AllCoin and Diamonds last set by ShowSucessfuPanel or endlessShow.
		Messenger.Broadcast<decimal , decimal>("GameOverGetReward", AllCoin, Diamonds);
	}

	private void Shield () {
		float Lenth = 5f;
		// gameScripts.SetBool(true) runs at once, and SetBool(false) runs 5 seconds later through
		// InsertCallback at time Lenth.
		DOTween.Sequence().AppendCallback(delegate
		{
			gameScripts.SetBool (true);
		}).InsertCallback(Lenth, delegate
		{
			gameScripts.SetBool (false);
		});

	}


	#region 无尽模式
	/// <summary>
	/// 无尽模式下的结束界面
	/// </summary>
	private void endlessShow () {
		Invoke ("OpenReward", 2f);
		BeWithoutAffectGam.SetActive (false);
		int KIllNum = gamePanelMag.endlessKillNum;
		int WaveNumber = gamePanelMag.WaveNumber;
		BlowUpFloat = decimal.One + (decimal)gamePanelMag.BlowUpNum * BlowUpFloatDate;
		// The wave is clamped to the endless table length; wave 25 with a 20-row table reads row
		// 20.
		if (WaveNumber > LevelOfGameDate.Getinstan ().lenthOfList ()) {
			WaveNumber = LevelOfGameDate.Getinstan ().lenthOfList ();
		}
		// baseCoin is kills times the wave's coin-drop coefficient, computed in float and then
		// converted, without the blow-up multiplier.
		decimal baseCoin = (decimal)(KIllNum * float.Parse (LevelOfGameDate.Getinstan ().ValueOfEndless (WaveNumber, LevelOfGameDate.EndLessDateNode.CoefficientOfGoldCoinDrop)));
		decimal DiamondNum = DiamondnumGet (KIllNum);

		int AlredyLockMap = UserFileData.GetInstance().GetIntForKey("AlredyLockMap");
		// Only a new kill record can unlock a map, and only one map per run. For example, a record
		// of 350 with AlredyLockMap 4 gives 3 > 2, so it becomes 5.
		if (KIllNum > UserFileData.GetInstance().GetIntForKey("RecordOfInfinitePatterns")) {
			UserFileData.GetInstance().SetIntForKey("RecordOfInfinitePatterns", KIllNum);
			if (UserFileData.GetInstance().GetIntForKey("RecordOfInfinitePatterns") / 100 > AlredyLockMap - 2) {
				UserFileData.GetInstance().SetIntForKey("AlredyLockMap", AlredyLockMap + 1);

			}
		}

		// This repeats the baseCoin product, times BlowUpFloat, passed through
		// DateManager.integer.
		decimal allCoin = DateManager.GetInstance.integer ((decimal)(KIllNum * float.Parse (LevelOfGameDate.Getinstan ().ValueOfEndless (WaveNumber, LevelOfGameDate.EndLessDateNode.CoefficientOfGoldCoinDrop))) * BlowUpFloat);
		// The wheel's button multiplies this run's rewards, not those of a level played before.
		AllCoin = allCoin;
		Diamonds = DiamondNum;

		// Endless rewards are credited here, when the screen opens. The Reward button only leaves
		// the battlefield.
		UserFileData.GetInstance().SetStringForKey("CoinNumNow", (decimal.Parse(UserFileData.GetInstance().GetStringForKey("CoinNumNow")) + allCoin).ToString());
		Messenger.Broadcast("ChangeCoin");
		DateManager.GetInstance.SetDiamonds (DiamondNum.ToString ());
		Messenger.Broadcast("ChangeDiamonds");
	
		// The coin line shows the unmultiplied baseCoin; only the total line shows allCoin.
		string From = DateManager.GetInstance.ChangeCompany (baseCoin, 2);
		string DiamondFrom = DateManager.GetInstance.DiamondsNum (DiamondNum, 2);
		BlowUpNum.text = "X " + BlowUpFloat;
		CoinNum.text = From;
		DiamondsNum.text = DiamondFrom;
		AllProfitDiamonds.text = DiamondFrom;
		AllProfitCoin.text = DateManager.GetInstance.ChangeCompany (allCoin, 2);
	}

	/// <summary>
	/// Each of Lenth kills gets one roll; the integer Random.Range(0, 100) returns 0 to 99, so each
	/// roll has a 1-in-100 chance. 250 kills average 2.5 diamonds, and zero or negative kills give
	/// 0.
	/// </summary>
	private int DiamondnumGet (int Lenth) {
		int Number = 0;
		for (int i = 0; i < Lenth; i++) {
			if (Random.Range (0, 100) == 1) {
				Number++;
			}
		}
		return Number;
	}
	#endregion
}
