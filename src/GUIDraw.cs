/*
 * Draws an immediate-mode debug panel that sets the level counter and adds guns. One button at
 * (900,120) both opens and closes the panel; when open, two text fields feed the level and gun
 * buttons, which check that the text is an int and then notify listeners by broadcast.
 */
using GameFrameWork;
using UnityEngine;
using UnityEngine.UI;

public class GUIDraw : MonoBehaviour
{

    private string LevelStr = "";
    private string GunStr ="";
    private bool isShowDate;
    private GUIStyle textui;
    public Texture imgBG;
    //初始化文本样式
   
    void Awake()
    {
        textui = new GUIStyle();
        textui.fontSize = 40;
        textui.normal.textColor = Color.white;
        textui.richText = true;
        // imgBG is read in Awake, so it must already be assigned in the Inspector, and the cast
        // requires a Texture2D.
        textui.normal.background = (Texture2D)imgBG;
    }
    void OnGUI()
    {
        GUI.backgroundColor = Color.red;
        if (!isShowDate)
        {
            // Rects are fixed pixel positions from the top-left, not scaled to the screen size.
            if (GUI.Button(new Rect(900, 120, 200, 100), "打开", textui))
            {


                isShowDate = true;
            }
        }
        else
        {
            LevelStr = GUI.TextField(new Rect(300, 0, 500, 100), LevelStr, textui);
            GunStr = GUI.TextField(new Rect(300, 120, 500, 100), GunStr, textui);
            if (GUI.Button(new Rect(0, 0, 200, 100), "等级", textui))
            {
                if (!string.IsNullOrEmpty(LevelStr)&&isInt(LevelStr))
                {
                    UserFileData.GetInstance().SetIntForKey("RecordOfGeneralModel", int.Parse(LevelStr));
                    Messenger.Broadcast("ChangeLevelOfLevel");
                }
            }
            if (GUI.Button(new Rect(0, 120, 200, 100), "枪械等级", textui))
            {
                // A gun is added only when DateManager.GetInstance.IsHaveNull() returns true.
                if (!string.IsNullOrEmpty(GunStr) && isInt(GunStr) && DateManager.GetInstance.IsHaveNull())
                {
                    DateManager.GetInstance.insertList(int.Parse(GunStr));
                    Messenger.Broadcast("UpdateGunShow");
                }
            }

          
            if (GUI.Button(new Rect(900, 120, 200, 100), "关闭", textui))
            {
                isShowDate = false;
            }
        }
    }
    /// <summary>
    /// Accepts any text int.TryParse accepts, such as -3 or 007; values beyond the int range are
    /// rejected.
    /// </summary>
    bool isInt(string input)
    {
        int temp = 0;
        if (int.TryParse(input,out temp))
        {
            return true;
        }
        return false;
    }

}
