/*
 * Shows a ranking pop-up that hides the "ModelCmera" object while it is open and turns it back on
 * when it closes. Clicking anywhere on the panel root acts as the close button.
 */
using GameFrameWork;
using UnityEngine;
using UnityEngine.UI;

public class RankingPanel : BaseUIForm
{
    private bool FirstOpen;
    private Button CloseThis;
    private GameObject Selected_3D;
    public override void Display()
    {
        base.Display();
        Selected_3D.SetActive(false);
        GetGam();
    }
    private void GetGam()
    {
        // FirstOpen makes sure ClosePanel is added only once, however often Display runs.
        if (!FirstOpen)
        {
            FirstOpen = true;
            var data = gameObject;
            CloseThis = transform.GetComponent<Button>();
            CloseThis.onClick.AddListener(ClosePanel);
        }
    }
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UI_IsCanBack = true;
        // GameObject.Find only returns active objects, so the lookup happens in Awake, before
        // Display switches the object off.
        Selected_3D = GameObject.Find("ModelCmera");
    }
    private void ClosePanel()
    {
        Selected_3D.SetActive(true);
        UIManager.GetInstance().CloseUIForms("Ranking");
    }
}
