/*
 * Finds the child image "GUnImage" on wake. SetDate is empty, so the item shows nothing else.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 选择的 其他技能Tem
/// </summary>
public class ChoseOtherItem : MonoBehaviour
{
    Image ChoseGunImg;
    UIWarpContentItem TransformGetCom;
   
    void Awake()
    {
        ChoseGunImg = GameTool.GetTheChildComponent<Image>(this.gameObject, "GUnImage");
    }
    public void SetDate()
    {
    }
}
