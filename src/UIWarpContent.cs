/*
 * Recycles a small pool of item views over a long scroll list, keeps them positioned and refreshed
 * as the content moves, and snaps or animates the content to whole lines or pages. Init sizes the
 * content from the item count, hooks the ScrollRect value event and fills the first window of
 * visible lines. Each scroll change turns the content offset into a line index, and
 * setUpdateRectItem pools views that fall outside the window and hands pooled views the new
 * indices. Assigning UIWarpContentItem.Index places each view and refreshes it. Drag handlers and
 * the SetScrollActionTo overloads set targetPos, and Update eases the content toward it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIWarpContent : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public delegate void OnInitializeItem(GameObject go, int dataIndex);

    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    /* 功能:
     * 支持上下滑、左右滑  !只支持一种方向，
     * onInitializeItem 子显示刷新回调函数
     * goItemPrefab 子Item预制体  pivot && anchor 左上角
     * scrollRect 对应ScrollRect组件
     * content 对应ScrollRect下的content
     * 适用场景:
     * 一、突破Unity上限 (ScrollRect、Scrollbar等UI组件):具有几万个无间距且等宽等高的item，导致canvas rect overflow
     * 注意点：
     * 一、Item及其子对象带有的RectTransform组件请Pivot、AnchorMax、AnchorMin设置为0.左上角（预制体上如此设置，可通过程序再更改）
     * 二、以UI方式创建UI
     * API：
     * 当ScrollView内容中Item数量有发生变化时请使用以下方法
     * Init(int itemCount)//初始化ScrolView，用给定Item数量或改变Item数量.视口会自动返回顶部
     * AddItem(int index)//添加Item，数量相应增加
     * DelItem(int index)//减少Item，数量相应减少
    */
    public OnInitializeItem onInitializeItem;
    /// <summary>
    /// Only one axis scrolls: ChangeDirType turns off the other axis on the ScrollRect.
    /// </summary>
    public Arrangement arrangement = Arrangement.Vertical;
    public int maxPerLine = 1; //水平滑动时value为行，垂直滑动时value为列
    public float cellWidth = 200;//水平滑动时Display为从左至右的宽度，垂直滑动Display从上至下的且为第一列的宽度
    public float cellHeight = 200;
    public float cellWidthSpace = 0;//水平滑动时Display为从左至右的宽度，垂直滑动Display从上至下的且为第一列的宽度
    public float cellHeightSpace = 0;//水平滑动时
    public ScrollRect scrollRect;
    public RectTransform content;
    public GameObject goItemPrefab;

    public int dataCount;//总个数

    /// <summary>
    /// Number of lines kept alive at once; the window covers viewCount times maxPerLine items.
    /// </summary>
    public int viewCount = 5;//视口总个数 (mainPanelCount / perLine) + 2(实际操作 +1)
    /// <summary>
    /// First line of the current window, or -1 before any window has been built.
    /// </summary>
    private int curScrollPerLineIndex = -1;//从第一个Item出发，向上算出完整显示出的Item个数   WarpContent = n行

    /// <summary>
    /// Views currently showing a data index; unUseItem holds recycled views whose Index is -1.
    /// </summary>
    private List<UIWarpContentItem> listItem;
    private Queue<UIWarpContentItem> unUseItem;

    /// <summary>
    /// Update multiplies elapsed time by this, so a move finishes after 1/smooting seconds, about
    /// 0.33 s at 3.
    /// </summary>
    private float smooting = 3f; // 一个越大的值 滚动越快
    /// <summary>
    /// Measured in content anchoredPosition units along the scroll axis, in either direction.
    /// </summary>
    public int disDarg = 10;//拖拽最小距离，如果没超过这个距离。则Item回到拖拽前的位置
    private float disHight;
    private float disWidth;
    public float GetDisHight => disHight;

    public float GetDisWidth => disWidth;
    public bool isPage;
    /// <summary>
    /// When false, OnBeginDrag and OnEndDrag do nothing, so no snapping follows a drag.
    /// </summary>
    public bool Huado;//是否允许滑动
    public bool isItemCenter;//是否带 居中效果的 滚动条.
    private bool isMoveAction = false;
    private bool isDrag = false;
    private float startPos;//拖拽的起点位置还有终点位置
    private float targetPos;
    /// <summary>
    /// Seconds since the current animated move began; reset to 0 each time a move starts.
    /// </summary>
    private float startMoveTime;//开始运动时间

    public int OnePageNumItem;//整页一页的数量

    void Awake()
    {
        listItem = new List<UIWarpContentItem>();
        unUseItem = new Queue<UIWarpContentItem>();

        // In page mode each cell fills the screen; the prefab is resized before any clone is made,
        // and addChild sizes each clone to the cell as well.
        if (isPage == true)
        {
            cellWidth = Screen.width;
            cellHeight = Screen.height;

            goItemPrefab.GetComponent<RectTransform>().sizeDelta = new Vector2(cellWidth, cellHeight);
        }
        else
        {
            if (isItemCenter == true)
            {
                // Padding that puts one cell in the middle of the screen, e.g. width 1080 and cell
                // 200 give disWidth (1080 - 200) / 2 = 440.
                disHight = Screen.height / 2f - cellHeight / 2;
                disWidth = Screen.width / 2f - cellWidth / 2;
            }
        }
    }

    public void Init(int itemCount, int cureentIndex = 0)
    {
        if (scrollRect == null || content == null || goItemPrefab == null)
        {
            Debug.LogError("异常:请检测<" + gameObject.name + ">对象上UIWarpContent对应ScrollRect、Content、GoItemPrefab 是否存在值...." + scrollRect + " _" + content + "_" + goItemPrefab);
            return;
        }

        // A count of zero or less returns before any state changes, so existing views and the
        // content size stay as they were.
        if (itemCount <= 0)
        {
            return;
        }

        setDataCount(itemCount);

        // Removing listeners first keeps repeated Init calls from attaching onValueChanged more
        // than once.
        scrollRect.onValueChanged.RemoveAllListeners();
        scrollRect.onValueChanged.AddListener(onValueChanged);

        // Views of an earlier Init go, unless their form has destroyed them already.
        foreach (UIWarpContentItem item in listItem)
        {
            if (item != null)
            {
                Destroy(item.gameObject);
            }
        }
        foreach (UIWarpContentItem item in unUseItem)
        {
            if (item != null)
            {
                Destroy(item.gameObject);
            }
        }
        unUseItem.Clear();
        listItem.Clear();

        //warpItem 显示范围(位于可显示范围内的都要实例化)
        setUpdateRectItem(0);
        setScrollTo(cureentIndex);

        ChangeDirType();
    }

    void ChangeDirType()
    {
        // Looks up the ScrollRect on this GameObject rather than using the scrollRect field.
        var contentRsect = transform.GetComponent<ScrollRect>();
        if (arrangement == Arrangement.Vertical)
        {
            contentRsect.horizontal = false;
            contentRsect.vertical = true;
        }
        else
        {
            contentRsect.horizontal = true;
            contentRsect.vertical = false;
        }
    }


    //个数发生变化了.
    void setDataCount(int count)
    {
        // The content is resized only when the count actually changes.
        if (dataCount == count)
        {
            return;
        }

        dataCount = count;

        //设置滑动层得 大小。
        setUpdateContentSize();
    }

    private void onValueChanged(Vector2 vt2)
    {
        int index;

        if (arrangement == Arrangement.Horizontal)
        {
            float value = vt2.x;//0,1
            // Normalized positions at or beyond 0 or 1, the ends of the range and elastic
            // overshoot, are ignored so no window is rebuilt while bouncing.
            if (value <= 0 || value >= 1)
                return;

            index = getCurScrollPerLineIndex();
        }
        else
        {
            float value = vt2.y;//0,1
            if (value <= 0 || value >= 1)
                return;
            index = getCurScrollPerLineIndex();
        }

        if (index == curScrollPerLineIndex)
        {
            return;
        }

        if (isItemCenter == true)
        {
            setUpdateRectItem(index - 2);
        }
        else
        {
            setUpdateRectItem(index);
        }
    }

    /// <summary>
    /// 1、显示范围发生变化 以行为单位。，水平滑动时value为行，垂直滑动时value为列.
    /// 注：测试后发现不能使用取余数的方式做为策略，1、如果是滑动出显示区的条件处理copy除余数过程进行单个处理会造成刷新时的碰撞问题。2、ScrollRect一次更新范围大于1，不能实现canvas rect overflow.故WarpContent支持四个相对方向滑动，不支持多向滑动
    /// </summary>
    /// <param name="scrollPerLineIndex"></param>
    public void setUpdateRectItem(int scrollPerLineIndex)
    {
        // Negative line indices are ignored, which also keeps minIndex from going below 0.
        if (scrollPerLineIndex < 0)
        {
            return;
        }

        curScrollPerLineIndex = scrollPerLineIndex;

        int minIndex = curScrollPerLineIndex * maxPerLine;
        int maxIndex = (curScrollPerLineIndex + viewCount) * maxPerLine;

        // Walks backwards because items are removed from listItem inside the loop; a recycled view
        // gets Index -1, which moves it but skips the refresh.
        for (int i = listItem.Count - 1; i >= 0; i--)
        {
            UIWarpContentItem item = listItem[i];

            int current = item.Index;

            if (current < minIndex || current >= maxIndex)
            {
                item.Index = -1;

                listItem.Remove(item);
                unUseItem.Enqueue(item);
            }
        }

        // Indices past dataCount are skipped, so near the end the window holds fewer views.
        // Indices already shown are not recreated.
        for (int index = minIndex; index < maxIndex; index++)
        {
            if (index >= dataCount)
            {
                continue;
            }

            if (isExistDataByDataIndex(index))
            {
                continue;
            }

            createItem(index);
        }
    }

    /// <summary>
    /// 添加Item，数量会随之增加.
    /// </summary>
    /// <param name="dataIndex"></param>
    public void AddItem(int dataIndex)
    {
        // dataIndex may equal dataCount, which appends at the end.
        if (dataIndex < 0 || dataIndex > dataCount)
        {
            return;
        }

        //是否已经滑动到底端了
        bool isBottm = false;
        // Checks whether any live view shows the last item, i.e. the list is scrolled to its end,
        // before the count grows.
        for (int i = listItem.Count - 1; i >= 0; i--)
        {
            UIWarpContentItem item = listItem[i];

            if (item.Index >= (dataCount - 1))
            {
                isBottm = true;
                break;
            }
        }

        setDataCount(dataCount + 1);

        //更新内容填充的位置。
        if (isBottm)
        {
            //考量是否能用刷新当前策略.即一个大于3000个修改添加一个实例很卡(有计算的话可能很久...)解决：queue回收利用同时当marr>mY时调UpdateRectItem实现 更新InitList，生成完整的列表
            for (int i = 0; i < listItem.Count; i++)
            {
                UIWarpContentItem item = listItem[i];

                int current = item.Index;

                // Views at or after the inserted slot shift up by one, and the setter repositions
                // them before the window is recomputed from the current offset.
                if (current >= dataIndex)
                {
                    item.Index = current + 1;
                }
            }

            setUpdateRectItem(getCurScrollPerLineIndex());
        }
        else
        {
            for (int i = 0; i < listItem.Count; i++)
            {
                UIWarpContentItem item = listItem[i];

                int current = item.Index;

                if (current >= dataIndex)
                {
                    item.Index = current;
                }
            }
        }
    }

    void OnDestroy()
    {
        scrollRect = null;
        content = null;
        goItemPrefab = null;
        onInitializeItem = null;
        listItem = null;
        unUseItem = null;
    }

    /// <summary>
    /// 删除Item，数量会随之减少
    /// </summary>
    /// <param name="dataIndex"></param>
    public void DelItem(int dataIndex)
    {
        if (dataIndex < 0 || dataIndex >= dataCount)
        {
            return;
        }

        // True when every data item has a live view, i.e. the whole list fits inside the window;
        // the removed view is then destroyed instead of pooled.
        bool isHavaGameObj = listItem.Count >= dataCount;

        setDataCount(dataCount - 1);

        for (int i = listItem.Count - 1; i >= 0; i--)
        {
            UIWarpContentItem item = listItem[i];

            int current = item.Index;

            if (current == dataIndex)
            {
                listItem.Remove(item);

                if (isHavaGameObj)
                {
                    Destroy(item.gameObject);
                }
                else
                {
                    item.Index = -1;
                    unUseItem.Enqueue(item);
                }
            }

            // Views after the removed slot shift down by one index and are repositioned and
            // refreshed through the Index setter.
            if (current > dataIndex)
            {
                item.Index = current - 1;
            }
        }

        // The slot freed at the end of the window takes the next item.
        setUpdateRectItem(curScrollPerLineIndex);
    }

    /// <summary>
    /// Renumbers live views by their list order, 0 to n-1, which moves and refreshes each one.
    /// </summary>
    public void UpdateItem()
    {
        for (int i = 0; i < listItem.Count; i++)
        {
            listItem[i].Index = i;
        }
    }

    //根据index得到位置与全局index位置没关系
    public Vector3 getLocalPositionByIndex(int index)
    {
        float x = 0, y = 0, z = 0;

        switch (arrangement)
        {
            case Arrangement.Horizontal:
                // Horizontal: x is the center of the cell's line, e.g. index 5, maxPerLine 1,
                // width 200, spacing 20 and disWidth 0 give 5 * 220 + 100 = 1200.
                x = (index / maxPerLine) * (cellWidth + cellWidthSpace) + disWidth + cellWidth / 2;
                y = -(index % maxPerLine) * (cellHeight + cellHeightSpace) - cellHeight / 2;

                break;
            case Arrangement.Vertical:
                if (isItemCenter == true)
                {
                    x = -(index % maxPerLine * (cellWidth + cellWidthSpace) - disWidth);
                }
                else
                {
                    x = index % maxPerLine * (cellWidth + cellWidthSpace) + cellWidth / 2;
                }

                // Rows grow downward as negative y; index 4 with maxPerLine 2, height 200 and
                // spacing 10 gives -(2 * 210) - 100 = -520.
                y = -(index / maxPerLine) * (cellHeight + cellHeightSpace) - cellHeight / 2;

                break;
        }

        return new Vector3(x, y, z);
    }

    private void createItem(int dataIndex)
    {
        UIWarpContentItem item;

        // Pooled views are reused first; a new one is instantiated only when the pool is empty.
        if (unUseItem.Count > 0)
        {
            item = unUseItem.Dequeue();
        }
        else
        {
            item = addChild(goItemPrefab, content).AddComponent<UIWarpContentItem>();
        }

        // WarpContent must be set before Index, because the Index setter calls
        // warpContent.getLocalPositionByIndex.
        item.WarpContent = this;
        item.Index = dataIndex;

        listItem.Add(item);
    }

    /// <summary>
    /// 存在该数据 定有对应Item
    /// </summary>
    /// <param name="dataIndex"></param>
    private bool isExistDataByDataIndex(int dataIndex)
    {
        if (listItem == null || listItem.Count <= 0)
        {
            return false;
        }

        // Linear scan of the live views; this is run for each index of the window on every
        // rebuild.
        for (int i = 0; i < listItem.Count; i++)
        {
            if (listItem[i].Index == dataIndex)
            {
                return true;
            }
        }

        return false;
    }

    private int getCurScrollPerLineIndex()
    {
        switch (arrangement)
        {
            case Arrangement.Horizontal:
                return Mathf.FloorToInt(Mathf.RoundToInt(Mathf.Abs(content.anchoredPosition.x)) / (cellWidth + cellWidthSpace));
            case Arrangement.Vertical:
                return Mathf.FloorToInt((Mathf.Abs(content.anchoredPosition.y)) / (cellHeight + cellHeightSpace));
            default:
                return 0;
        }
    }

    private void setUpdateContentSize()
    {
        // Number of lines, rounded up: 7 items at 2 per line give 4.
        int unitContentSize = Mathf.CeilToInt(dataCount / (float)maxPerLine);

        // A parent object with this name gets one extra line of content.
        if (transform.parent.name == "SpeedOfProgress(Clone)")
        {
            unitContentSize++;
        }

        switch (arrangement)
        {
            case Arrangement.Horizontal:
                if (isItemCenter == true && isPage == false)
                {
                    // Centered mode makes the content one line shorter than the data, so scrolling
                    // stops with the last cell in the center, e.g. 10 lines of 220 give 1980.
                    content.sizeDelta = new Vector2((cellWidth + cellWidthSpace) * (unitContentSize - 1), content.sizeDelta.y);   //要滑动到最一个
                }
                else
                {
                    // Spacing is counted on both sides of every cell: 4 lines of 200 with spacing
                    // 20 give 800 + 100 = 900.
                    content.sizeDelta = new Vector2(cellWidth * unitContentSize + cellWidthSpace * (unitContentSize + 1), content.sizeDelta.y);
                }

                break;
            case Arrangement.Vertical:
                if (isItemCenter == true && isPage == false)
                {
                    content.sizeDelta = new Vector2(content.sizeDelta.x, (cellHeight + cellHeightSpace) * (unitContentSize - 1));    //要滑动到最一个
                }
                else
                {
                    // Content height is lines times (cellHeight + spacing), e.g. 4 * (200 + 10) =
                    // 840.
                    content.sizeDelta = new Vector2(content.sizeDelta.x, cellHeight * unitContentSize + cellHeightSpace * unitContentSize);
                }
                break;
        }
    }

    /// <summary>
    /// 添加子对象
    /// </summary>
    /// <param name="goPrefab"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    private GameObject addChild(GameObject goPrefab, Transform parent)
    {
        if (goPrefab == null || parent == null)
        {
            Debug.LogError("异常。UIWarpContent.cs addChild(goPrefab = null  || parent = null)");
            return null;
        }

        // SetParent with worldPositionStays false keeps the prefab's local layout under the
        // content, and the layer is matched to the parent so the canvas renders it.
        GameObject go = GameObject.Instantiate(goPrefab);
        go.layer = parent.gameObject.layer;
        go.transform.SetParent(parent, false);

        go.GetComponent<RectTransform>().sizeDelta = new Vector2(cellWidth, cellHeight);

        return go;
    }

    void Update()
    {
        if (!isDrag && isMoveAction)
        {
            // The lerp runs from the current position each frame with a growing t, so the motion
            // eases out; once t reaches 1 Mathf.Lerp lands exactly on targetPos.
            startMoveTime = startMoveTime + Time.deltaTime;

            float Fracjiton = startMoveTime * smooting;

            if (arrangement == Arrangement.Horizontal)
            {
                content.anchoredPosition = new Vector2(Mathf.Lerp(content.anchoredPosition.x, targetPos, Fracjiton), content.anchoredPosition.y);
            }
            else
            {
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, Mathf.Lerp(content.anchoredPosition.y, targetPos, Fracjiton));
            }

            if (Fracjiton >= 1)
            {
                // When the move completes after a drag on a horizontal list, the page reached is
                // reported once through AfterMove, using the rounded-up line index.
                isMoveAction = false;
                if (Fracjiton > 0.5f)
                {
                    //每次移动一次触发 传输ui页面事件(事件只会触发一次)
                    if (arrangement == Arrangement.Horizontal && isDragEndTrue)  
                    {
                        AfterMove(getCurScrollPerLineIndexHigh());
                        isDragEndTrue = false;
                    }
                }
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if(Huado == false)
        {
            return;
        }
        // A drag that begins during an animated move is ignored, so the move is not interrupted.
        if (isMoveAction)
        {
            return;
        }

        isDrag = true;

        startPos = ChangeValueByDir();
    }

    private float ChangeValueByDir()
    {
        float pos = 0;
        switch (arrangement)
        {
            case Arrangement.Horizontal:
                pos = (content.anchoredPosition.x);
                break;
            case Arrangement.Vertical:
                pos = (content.anchoredPosition.y);
                break;
        }

        return pos;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (Huado == false)
        {
            return;
        }
        if (isMoveAction)
        {
            return;
        }

        isDrag = false;

        // Signed drag distance along the scroll axis. Below disDarg in either direction the method
        // returns with no snap, leaving the content where the ScrollRect leaves it.
        float endDarg = (ChangeValueByDir()) - startPos;

        int movePerLine = 0;//移动多少行
        if (arrangement == Arrangement.Horizontal)
        {
            // Horizontal: dragging right (positive delta) snaps back to the floored page, and
            // dragging left snaps to the next one; e.g. x = -450 with pitch 220 snaps to page 2 or
            // 3.
            if (endDarg > disDarg)
            {
                movePerLine = getCurScrollPerLineIndex();
            }
            else if (endDarg < -disDarg)
            {
                movePerLine = getCurScrollPerLineIndex() + 1;
            }
            else
            {
                return;
            }
        }
        else
        {
            // Vertical: a positive delta means the content went up, so it snaps to the next line.
            if (endDarg > disDarg)
            {
                movePerLine = getCurScrollPerLineIndex() + 1;
            }
            else if (endDarg < -disDarg)
            {
                movePerLine = getCurScrollPerLineIndex();
            }
            else
            {
                return;
            }
        }

        // Compares the target line against the item count.
        if (movePerLine >= dataCount)
        {
            return;
        }

        if (arrangement == Arrangement.Horizontal)
        {
            // Targets include the spacing, as the item positions do.
            targetPos = -(cellWidth + cellWidthSpace) * movePerLine;//水平翻页，连续翻页时候，Item会有一个间距,所以cellWidth后需要添加个
        }
        else
        {
            targetPos = (cellHeight + cellHeightSpace) * movePerLine;
        }
        // The drag's inertia would carry the content past the snap.
        scrollRect.velocity = Vector2.zero;
        startMoveTime = 0;
        isMoveAction = true;
        // isDragEndTrue marks this move as coming from a drag, so Update reports its page when it
        // finishes.
        isDragEndTrue = true;
    }
    /// <summary>
    /// 设置滑动到某个地方的
    ///setScrollTo(int index)主要适用于初始化，或则滚动界面移出显示区域很远时，然后再次快速点击到部分界面时。
    ///多次滑动ScrollRect是会继续滑动上次外的部分显示区，导致非期望结果
    ///或者作为入口函数 使得ScrollView中包含的Item Title能够滚动到顶部
    /// </summary>
    /// <param name="index"></param>
    public void setScrollTo(int index)
    {
        if (arrangement == Arrangement.Horizontal)
        {
            if (isPage == true)
            {
                setUpdateRectItem(index);
                // Page mode: the window starts at the requested page and the content shifts left
                // by whole screen widths.
                content.anchoredPosition = new Vector2(-cellWidth * curScrollPerLineIndex, content.anchoredPosition.y);
            }
            else
            {
                setUpdateRectItem(index - 2);
                // Centered mode puts the item at index in the middle, e.g. index 3, width 200,
                // spacing 20 and disWidth 140 give x = -140 - 660 = -800.
                content.anchoredPosition = new Vector2(-disWidth - (cellWidth + cellWidthSpace) * index, content.anchoredPosition.y);
            }

            // The page reached is read back from the new offset and reported to the parent
            // ChoseOtherGunsMag, if any.
            AfterMove(getCurScrollPerLineIndex());
        }
        else if (arrangement == Arrangement.Vertical)
        {
            if (isPage == true)
            {
                setUpdateRectItem(index);
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, cellHeight * curScrollPerLineIndex);
            }
            else
            {
                setUpdateRectItem(index - 2);
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, -disHight + (cellHeight + cellHeightSpace) * index);
            }
        }
    }

    /// <summary>
    /// 如果水平方向是滑动的，则x定会在内。此方法仅是向上取整
    /// </summary>
    /// <returns></returns>
    private int getCurScrollPerLineIndexHigh()//获取 向上的取整
    {
        switch (arrangement)
        {
            case Arrangement.Horizontal:
                // The float is truncated to int before dividing, then rounded up: x = -450 with
                // pitch 220 gives ceil(2.05) = 3.
                return Mathf.CeilToInt(((int)(Mathf.Abs(content.anchoredPosition.x)) / (cellWidth + cellWidthSpace)));
            case Arrangement.Vertical:
                return Mathf.CeilToInt((Mathf.Abs(content.anchoredPosition.y)) / (cellHeight + cellHeightSpace));
            default:
                return 0;
        }
    }

    /// <summary>
    /// 滑动为 动画
    /// 滑动到下一个
    /// </summary>
    /// <param name="scrollCount"></param>
    public void SetScrollActionTo(bool IfMoveLeft , int scrollCount)
    {
        // Zeroing the ScrollRect velocity stops drag inertia from fighting the animated move.
        scrollRect.velocity = Vector2.zero;
        int num = getCurScrollPerLineIndexHigh();
        if (IfMoveLeft == false)
        {
            // At the first or the last index nothing moves; else the move stops at that end.
            if (num == 0)
            {
                return;
            }
            else
            {
                num = Mathf.Max(num - scrollCount, 0);
            }
        }
        else
        {
            if (num == dataCount - 1)
            {
                return;
            }
            else
            {
                num = Mathf.Min(num + scrollCount, dataCount - 1);
            }
        }
        if (arrangement == Arrangement.Horizontal)
        {
            targetPos = -(cellWidth + cellWidthSpace) * num;
        }
        else
        {
            targetPos = (cellHeight + cellHeightSpace) * num;
        }

        // The x value of 0.5 clears the horizontal range check, so the window is rebuilt for the
        // current offset. A y value of 0 makes the vertical branch return with no rebuild.
        onValueChanged(new Vector2(0.5f,0));
        isDrag = false;
        isMoveAction = true;

        startMoveTime = 0;

        if (arrangement == Arrangement.Horizontal)
        {
            // Horizontal lists report the target page right away, before the animation has run.
            AfterMove(num);
        }
    }

    public void SetScrollActionTo(bool isNext = true)
    {
        scrollRect.velocity = Vector2.zero;
        int num = 0;
        if (arrangement == Arrangement.Vertical)
        {
            if (isNext)
            {
                // Lines already scrolled past, rounded up when the offset is part way through a
                // line, e.g. y = 1050 with pitch 210 gives exactly 5.
                var maxCount = (int)(content.anchoredPosition.y / (cellHeight + cellHeightSpace));

                if (content.anchoredPosition.y % (cellHeight + cellHeightSpace)!=0)
                {
                    maxCount += 1;
                }
                num = maxCount + 5;
                num = num < (dataCount - 4) ? num : (dataCount - 6);
                // A count too small for the clamp gives a negative line, and the method returns
                // without moving.
                if (num < 0)
                {
                    return;
                }
                targetPos = num * (cellHeight + cellHeightSpace);
            }
        }

        onValueChanged(new Vector2(0.5f, 0));
        isDrag = false;
        isMoveAction = true;

        startMoveTime = 0;
    }

    /// <summary>
    /// 滑动为 动画
    /// </summary>
    /// <param name="finalPageNumber"></param>
    public void SetScrollActionTo(int finalPageNumber, bool isSlider = false)
    {
        int num = getCurScrollPerLineIndexHigh();

        // Without isSlider the content jumps at once; with it, Update animates toward the page.
        if (isSlider == false)
        {
            if (arrangement == Arrangement.Horizontal)
            {
                if (isPage == true)
                {
                    setUpdateRectItem(finalPageNumber);
                    content.anchoredPosition = new Vector2(-cellWidth * curScrollPerLineIndex, content.anchoredPosition.y);
                }
                else
                {
                    setUpdateRectItem(finalPageNumber);
                    content.anchoredPosition = new Vector2(-disWidth - (cellWidth + cellWidthSpace) * finalPageNumber, content.anchoredPosition.y);
                }

                AfterMove(getCurScrollPerLineIndexHigh());
            }
            else if (arrangement == Arrangement.Vertical)
            {
                if (isPage == true)
                {
                    setUpdateRectItem(finalPageNumber);
                    content.anchoredPosition = new Vector2(content.anchoredPosition.x, cellHeight * curScrollPerLineIndex);
                }
                else
                {
                    setUpdateRectItem(finalPageNumber - 2);
                    // Vertical non-page jumps put line finalPageNumber - 1 at the top of the view.
                    content.anchoredPosition = new Vector2(content.anchoredPosition.x, (cellHeight + cellHeightSpace) * (finalPageNumber - 1));
                }
            }
        }
        else
        {
            num = finalPageNumber;

            if (arrangement == Arrangement.Horizontal)
            {
                targetPos = -(cellWidth + cellWidthSpace) * num;
            }
            else
            {
                targetPos = (cellHeight + cellHeightSpace) * num;
            }

            isDrag = false;
            isMoveAction = true;

            startMoveTime = 0;
        }
    }

    void AfterMove(int num)
    {
        // The parent ChoseOtherGunsMag is looked up once and cached. Unity's boolean test on a
        // destroyed object also triggers a new lookup.
        if (!choseOther)
        {
            choseOther = transform.GetComponentInParent<ChoseOtherGunsMag>();
        }
        if (choseOther)
        {
            // Pages are passed on 1-based, so line index 0 is reported as 1.
            choseOther.SetValue(num + 1);
        }
    }

    ChoseOtherGunsMag choseOther;
    /// <summary>
    /// Set only by OnEndDrag and cleared in Update after the report, so other moves never report
    /// from Update.
    /// </summary>
    bool isDragEndTrue;
}
