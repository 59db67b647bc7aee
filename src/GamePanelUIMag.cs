using UnityEngine;
using GameFrameWork;


/// <summary>
/// 游戏面板管理，关闭和开启面板，脱离无用的游戏面板，只需要关闭就可以了
/// </summary>
public class GamePanelUIMag : MonoBehaviour
{
    /// <summary>
    /// 面板集合
    /// </summary>
    BaseUIForm[] PanelList;
    protected static GamePanelUIMag m_Instance;
    public static GamePanelUIMag GetInstance
    {
        get
        {
            if (m_Instance == null)
            {
                // Falls back to searching the scene once; if no object carries this component the
                // getter keeps returning null.
                m_Instance = GameObject.FindObjectOfType(typeof(GamePanelUIMag)) as GamePanelUIMag;
            }
            return m_Instance;
        }

    }
    /// <summary>
    /// 指定关闭某面板
    /// </summary>
    /// <param name="NamePanel"></param>
    public void ClosePanel(string NamePanel)
    {
        // The panels are this object's children, shown or hidden, as they are at the call.
        PanelList = GetComponentsInChildren<BaseUIForm>(true);
        foreach (BaseUIForm t in PanelList)
        {
            // Matches the GameObject name exactly; only the first panel with that name is hidden.
            if (t.name ==NamePanel )
            {
                t.Hiding();
                break;
            }
        }
    }


}
