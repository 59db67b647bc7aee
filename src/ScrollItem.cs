/*
 * Places a recycled list item inside a UIWarpContent: assigning Index renames the object, lets the
 * content fill it through OnInitializeItem, and moves it to the cell position the content computes
 * for that index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollItem : MonoBehaviour
{
    private int _index;
    private UIWarpContent _scrollContent;

    void OnDestroy()
    {
        _scrollContent = null;
    }

    public UIWarpContent WarpContent
    {
        set
        {
            _scrollContent = value;
        }
    }

    public int Index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;
            // WarpContent must be assigned before Index, because the setter reads the content
            // here.
            Vector3 lp = _scrollContent.getLocalPositionByIndex(_index);

            gameObject.name = _index < 10 ? ("0" + _index) : (_index + "");

            if (_scrollContent.onInitializeItem != null && _index >= 0)
            {
                _scrollContent.onInitializeItem(gameObject, _index);
            }

            // Only screens that are exactly 4:3 offset y by half the content's height instead of
            // half a cell; e.g. 1024x768 gives 3072 == 3072.
            if ((Screen.width * 3) != (Screen.height * 4))
            {
                transform.localPosition = new Vector3(lp.x + .5f * _scrollContent.cellWidth + _scrollContent.cellWidthSpace, lp.y - .5f * _scrollContent.cellHeight);
            }
            else
            {
                transform.localPosition = new Vector3(lp.x + .5f * _scrollContent.cellWidth + _scrollContent.cellWidthSpace, lp.y - .5f * _scrollContent.content.rect.height);
            }
        }
    }
}
