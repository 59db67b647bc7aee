/*
 * Draws the string UIstr as a large bold italic label in a fixed screen rectangle on every GUI
 * pass. Awake puts the latest instance in the static mInstance so other code can reach it.
 */
using UnityEngine;

public class GuiLogIns : MonoBehaviour
{
    public static GuiLogIns mInstance;
    string UIstr = "";
    void Awake()
    {
        mInstance = this;
    }

    void OnGUI()
    {
        GUIStyle style = new GUIStyle()
        {
            border = new RectOffset(10, 10, 10, 10),
            fontSize = 50,
            fontStyle = FontStyle.BoldAndItalic,
            wordWrap = true,
            richText = true,
        };
        style.normal.textColor = new Color(200 / 255f, 180 / 255f, 150 / 255f, 1f);
        GUI.Label(new Rect(100f, 200f, 500f, 500f), UIstr, style);
    }

}
