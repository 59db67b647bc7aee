/*
 * Runs a six-segment reward wheel that multiplies the end-of-game reward. Awake caches the labels,
 * writes each segment's multiplier from the rate table, and subscribes to the reward message that
 * fills the coin and diamond amounts. Each Display draws a weighted random segment, then Update
 * spins the root down to that segment's angle and Finish plays fireworks. Clicking the get button
 * pays coins and diamonds times the chosen multiplier and closes the panel, so the reward message
 * and a completed draw must come before the click.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using GameFrameWork;
using UnityEngine.UI;

/// <summary>
/// 转盘界面逻辑处理模块
/// </summary>
public class TurntablePanelMag : BaseUIForm
{

    GameObject rotatorRoot;
    Button getBtn;		//获取按钮（消失转盘）

    /// <summary>
    /// Current angle in degrees; it only decreases during a spin.
    /// </summary>
    float tempRotatorZ;
    /// <summary>
    /// Angle the spin stops at, set by Go from the chosen segment index.
    /// </summary>
    float targetRotatorZ;

    /// <summary>
    /// Gates Update so the wheel only turns between Go and Finish.
    /// </summary>
    bool isGo;

    float speed = 1;    //转动速度

    /// <summary>
    /// Segment i of this list is shown on child Index(i+1) and owns one 60-degree slice.
    /// </summary>
    List<TurnRateDate> turnDateGroup;

    /// <summary>
    /// Base amounts set by the reward message; they stay zero until it arrives.
    /// </summary>
    decimal addCoin;	//获得金币
    decimal addDiamonds;//获得钻石

    /// <summary>
    /// Segment from the latest draw; OnGetBtnClick reads its multiplier.
    /// </summary>
    TurnRateDate currentWinDate;

    GameObject liHuaObj;

    Text indexOne;
    Text indexTwo;
    Text indexThree;
    Text indexFour;
    Text indexFive;
    Text indexSix;

    Text GetText;

    void Awake()
    {
        rotatorRoot = UnityEngineExtend.GetGameObject(gameObject, "RotatorRoot");

        getBtn = gameObject.GetTheChildComponent<Button>("Get");


        indexOne = gameObject.GetTheChildComponent<RectTransform>("Index1").Find("TextTitle").GetComponent<Text>();
        indexTwo = gameObject.GetTheChildComponent<RectTransform>("Index2").Find("TextTitle").GetComponent<Text>();
        indexThree = gameObject.GetTheChildComponent<RectTransform>("Index3").Find("TextTitle").GetComponent<Text>();
        indexFour= gameObject.GetTheChildComponent<RectTransform>("Index4").Find("TextTitle").GetComponent<Text>();
        indexFive= gameObject.GetTheChildComponent<RectTransform>("Index5").Find("TextTitle").GetComponent<Text>();
        indexSix= gameObject.GetTheChildComponent<RectTransform>("Index6").Find("TextTitle").GetComponent<Text>();

        GetText = getBtn.gameObject.GetTheChildComponent<Text>("Text");
        indexOne.text = indexTwo.text = indexThree.text = indexFour.text = indexFive.text = indexSix.text = TextCsvDate.Getinstance().TextValue("80064");
        GetText.text= TextCsvDate.Getinstance().TextValue("80065");

        getBtn.onClick.AddListener(OnGetBtnClick);		//领取按钮点击事件

        turnDateGroup = TurnDate.GetInstance().GetAllDate();

        // Assumes a RotatorRoot/IndexN child exists for every entry in the table.
        for (int i = 0; i < turnDateGroup.Count; i++)
        {
            //按序设置下标对应的倍率
            UnityEngineExtend.GetText(this.gameObject, "RotatorRoot/Index" + (i + 1) + "/TextRate").text = "X" + turnDateGroup[i].multiple;
        }

        // Removed again in OnDestroy so a destroyed panel isn't called.
        Messenger.AddListener<decimal,decimal>("GameOverGetReward", OnGetReward);		//监听游戏结束转盘刷新获得奖励最大值
    }

    void OnDestroy()
    {
        Messenger.RemoveListener<decimal, decimal>("GameOverGetReward", OnGetReward);	//移除游戏结束转盘刷新获得奖励最大值的监听
    }


    void OnGetReward(decimal coin,decimal diamonds)
    {
        Debug.Log("刷新获得：" + coin + "," + diamonds);
        addCoin = coin;
        addDiamonds = diamonds;
    }

    #region 控件事件

    void OnGetBtnClick()		//领取按钮点击，领取奖励，并隐藏转盘面板
    {
        // Reads the segment picked by ShowTurntable, so a draw must have happened before this
        // click.
        int multiple = currentWinDate.multiple;
        Debug.Log("当前获得倍数:" + multiple);

        // Coins are kept as a decimal string; for example 100 base coin with multiple 3 adds 300
        // to the saved total.
        UserFileData.GetInstance().SetStringForKey("CoinNumNow", (decimal.Parse(UserFileData.GetInstance().GetStringForKey("CoinNumNow")) + addCoin * multiple).ToString());

        DateManager.GetInstance.SetDiamonds((addDiamonds * multiple).ToString());

        GameScript.Instance.RestoreInitial();
        UIManager.GetInstance().CloseUIForms("TurntablePanel");

    }
    #endregion


    /// <summary>
    /// 界面打开时--
    /// </summary>
    public override void Display()
    {
        base.Display();

        ShowTurntable();	//显示转盘
    }


    /// <summary>
    /// Also exposed in the inspector context menu to trigger a draw by hand.
    /// </summary>
    [ContextMenu("ShowTurntable")]
    void ShowTurntable()		//显示转盘：随机中奖，运行结束播放礼花
    {
        SoundManager.Instance.PlayAudioOnce(120101);
        if (liHuaObj)
        {
            liHuaObj.SetActive(false);
        }

        // Picks a segment by cumulative weight: with rates 0.5, 0.3, 0.2 and a draw of 0.65, the
        // sums are 0.5 (not reached) then 0.8, so index 1 wins. If the rates add up to less than
        // the draw, nothing is chosen and the wheel does not spin.
        float rndRate = Random.Range(0.0f, 1.0f);

        float tempRate = 0.0f;
        for (int i = 0; i < turnDateGroup.Count; i++)
        {
            TurnRateDate date = turnDateGroup[i];
            tempRate += date.rate;
            if (rndRate <= tempRate)
            {
                currentWinDate = turnDateGroup[i];
                Go(i);
                return;
            }
        }
    }

    void Go(int index)		//播放转盘转动
    {
        isGo = true;
        // Five full turns backwards, less 60 degrees per index: index 0 gives -1800, index 2 gives
        // -1680.
        targetRotatorZ = -1 * (360 * 5 - index * 60);		//计算指针停留角度
        // Restarts from zero each spin so the target is always relative to an upright wheel.
        tempRotatorZ = 0;
        rotatorRoot.transform.localRotation = Quaternion.Euler(0, 0, tempRotatorZ);
    }

    void Update()
    {
        if (!isGo)
        {
            return;
        }

        // Degrees left before the target.
        float absRotator = Mathf.Abs(targetRotatorZ - tempRotatorZ);   //获取剩余角度
        if (absRotator > 360)   //大于一圈
        {
            speed = 1.0f;       //正常速度
        }
        else                    //最后一圈
        {
            // In the last turn speed falls in proportion to the remaining angle, e.g. 180 degrees
            // left turns at half speed, so the wheel eases to a stop.
            speed = absRotator / 360;   //缓慢速度，弧度过小化成百分比
        }

        // At full speed this is 800 degrees per second.
        tempRotatorZ -= Time.deltaTime * speed * 800;			//转动速度(速度再乘以系数加快转动)
        rotatorRoot.transform.localRotation = Quaternion.Euler(0, 0, tempRotatorZ);

        // Stops once within one degree, which the slowing approach needs because it never lands
        // exactly.
        if (absRotator < 1)
        {
            isGo = false;
            Finish();
        }
    }

    void Finish()	//转盘结束播放礼花
    {
        // The firework effect is created once and reused on later spins.
        if (liHuaObj == null)
        {
            liHuaObj = UnityEngineExtend.CreateLocalChild(this.gameObject, FactoryManager.assetFactory.EffectGet("Effect_lihua"));

        }
        liHuaObj.SetActive(true);
        SoundManager.Instance.PlayAudioOnce(120066);
    }

    /// <summary>
    /// Stops the spin sound and hides the fireworks whenever the panel is hidden.
    /// </summary>
    private void OnDisable()
    {

        SoundManager.Instance.StopAudio(120101);
        if (liHuaObj)
        {
            liHuaObj.SetActive(false);
        }
    }

}
