/*
 * Daily check-in calendar popup. The first Display looks up the child widgets and wires the
 * buttons and the ad toggle. Every Display then resizes the grid, marks each day from the saved
 * Checknum, and syncs the toggle with the saved DoubleCheckIn flag. The next-page button sets a
 * scroll target that Update eases toward frame by frame. The toggle handler saves the flag, starts
 * or rewinds a pulse animation, and broadcasts CheckInEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using GameFrameWork;
using DG.Tweening;

public class CheckInMag : BaseUIForm
{
    /// <summary>
    /// Stays false until the first Display has cached the children, so listeners are added only
    /// once.
    /// </summary>
    private bool isFirstOpen;
    private Button ReTurnBut;
    private Button NextPageBut;
    private ScrollRect Scrollrect;
    private GridLayoutGroup gridLayoutGroup;
    private RectTransform center;
    private CheckinItem[] ItemChaeckin;
    private Button transBut;
    private GameObject Selected_3D;
    private RectTransform content;
    private bool isNextPage;
    private float moveTime;
    private float targetPos;
    private float MoveSpeed = 3.0f;
    private Toggle mAdToggle;
    private Sequence mAdSeq;
    float cellHeight;

    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UI_IsCanBack = true;
        Selected_3D = GameObject.Find("ModelCmera");
    }
    private void Update()
    {
        if (isNextPage)
        {
            moveTime += Time.deltaTime;
            // t grows at MoveSpeed 3, so the move ends after about a third of a second. Lerping
            // from the current position each frame makes the motion ease out, and on the last
            // frame t is above 1, so Lerp clamps and lands exactly on targetPos.
            float t = MoveSpeed * moveTime;
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, Mathf.Lerp(content.anchoredPosition.y, targetPos, t));
            if (t > 1)
            {
                isNextPage = false;
            }
        }
    }
    public override void Display()
    {
        base.Display();
        Selected_3D.SetActive(false);
        if (!isFirstOpen)
        {
            isFirstOpen = true;
            GameObject gamet = gameObject;
            ReTurnBut = GameTool.GetTheChildComponent<Button>(gamet, "But_Return");
            NextPageBut = GameTool.GetTheChildComponent<Button>(gamet, "But_NextPage");
            Scrollrect = GameTool.GetTheChildComponent<ScrollRect>(gamet, "Shopmainscroll");
            gridLayoutGroup = Scrollrect.content.GetComponent<GridLayoutGroup>();
            ItemChaeckin = gridLayoutGroup.GetComponentsInChildren<CheckinItem>();
            center = Scrollrect.GetComponent<RectTransform>();
            content = Scrollrect.content;
            transBut = transform.GetComponent<Button>();
            ReTurnBut.onClick.AddListener(ClosePanel);
            NextPageBut.onClick.AddListener(NextPageEvent);
            mAdToggle = GameTool.GetTheChildComponent<Toggle>(gamet, "AdToggle");
            GameTool.GetTheChildComponent<Text>(mAdToggle.gameObject, "Text").text = TextCsvDate.Getinstance().TextValue("80092");
            mAdToggle.onValueChanged.AddListener(OnChange);
        }
        setUpdateContentSize();
        ItemSetValue();

        // Setting isOn raises onValueChanged only when the value changes. When the toggle already
        // matches the saved flag, OnChange is called directly instead, so it runs once either way.
        if (UserFileData.GetInstance().GetIntForKey("DoubleCheckIn") == 1)
        {
            if (mAdToggle.isOn)
            {
                OnChange(true);
            }
            else
            {
                mAdToggle.isOn = true;
            }
        }
        else
        {
            if (!mAdToggle.isOn)
            {
                OnChange(false);
            }
            else
            {
                mAdToggle.isOn = false;
            }
        }
    }

    private void OnChange(bool v)
    {
        if (!v)
        {
            if (mAdSeq == null)
            {
                // While the toggle is off it pulses: it scales to 1.1 over 0.5 s, starts the scale
                // back to 1, waits 1 s, and repeats forever. The sequence is built once and
                // replayed after that.
                mAdSeq = DOTween.Sequence().Append(mAdToggle.transform.DOScale(1.1f, 0.5f)).AppendCallback(() =>
                {

                    mAdToggle.transform.DOScale(1f, 0.5f);
                }).AppendInterval(1
                ).SetLoops(-1);
            }
            else
            {
                mAdSeq.Play();
            }
            UserFileData.GetInstance().SetIntForKey("DoubleCheckIn", 0);
            Messenger.Broadcast("CheckInEvent");
        }
        else
        {
            // DOTween's Rewind returns the pulse to its start and pauses it; before the first
            // pulse there is no sequence yet.
            if (mAdSeq != null) mAdSeq.Rewind();
            UserFileData.GetInstance().SetIntForKey("DoubleCheckIn", 1);
            Messenger.Broadcast("CheckInEvent");
        }
    }

    void ClosePanel()
    {
        Messenger.Broadcast("ShowModel");
        UIManager.GetInstance().CloseUIForms("Checkin");
        Messenger.Broadcast("UpdateMainPanel");
    }
    void setUpdateContentSize()
    {
        // Four columns fit across the view, and each row is 15 less than a third of its height;
        // e.g. a 400x630 view gives 100x195 cells. The content height reserves eight rows of
        // cellHeight + 20, which is 1720 here.
        float cellWidth = center.rect.width / 4;
        cellHeight = (center.rect.height / 3) - 15;
        gridLayoutGroup.cellSize = new Vector2(cellWidth, cellHeight);
        gridLayoutGroup.spacing = new Vector2(0, 22);
        content.sizeDelta = new Vector2(0, (cellHeight + 20) * 8);
    }
    void ItemSetValue()
    {
        int nowCheckTI = UserFileData.GetInstance().GetIntForKey("Checknum");
        for (int i = 0; i < ItemChaeckin.Length; i++)
        {
            // Day numbers start at 1, while Checknum is compared with the zero-based slot. With
            // Checknum 3, slot 3 (day 4) is set true, slots 0 to 2 are set false, and later slots
            // are left unchanged.
            ItemChaeckin[i].Index = i + 1;
            if (i == nowCheckTI)
            {
                ItemChaeckin[i].IsAlreadCheckIn = true;
            }
            else if (i < nowCheckTI)
            {
                ItemChaeckin[i].IsAlreadCheckIn = false;
            }
        }
    }
    void NextPageEvent()
    {
        //滑动
        Scrollrect.velocity = Scrollrect.velocity;
        // The target is three cell heights past the current offset; a press while a move is
        // already running is ignored.
        targetPos = isNextPage ? targetPos : (content.anchoredPosition.y + (cellHeight) * 3);
        if ((Mathf.Abs(content.anchoredPosition.y - (targetPos)) <= 2f) || isNextPage)
        {
            return;
        }
        else
        {
            moveTime = 0.0f;
            isNextPage = true;
        }
    }
}
