/*
 * Shows a phone-binding pop-up: it looks up the return button, the phone and code input fields and
 * two action buttons by child name. The return button closes the form registered as
 * "ReceivingPanel".
 */
using GameFrameWork;
using UnityEngine;
using UnityEngine.UI;
public class ReceivingPanel : BaseUIForm
{

    Button ReturnBut;
    InputField IphoneNum, VerificationCode;
    Button GetVerificationCode, ImmediatelyBinding;
    public override void Display()
    {
        base.Display();
    }
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UI_IsCanBack = true;
        // All child lookups run once in Awake, so the named children must exist under this object
        // when it first wakes.
        ReturnBut = GameTool.GetTheChildComponent<Button>(gameObject, "Return");
        ReturnBut.onClick.AddListener(delegate
        {
            UIManager.GetInstance().CloseUIForms("ReceivingPanel");
        });
        // The input fields keep whatever the player typed, because Display does not clear them.
        IphoneNum = GameTool.GetTheChildComponent<InputField>(gameObject, "IphoneNum");
        VerificationCode = GameTool.GetTheChildComponent<InputField>(gameObject, "VerificationCode");
        GetVerificationCode = GameTool.GetTheChildComponent<Button>(gameObject, "GetVerificationCode");
        ImmediatelyBinding = GameTool.GetTheChildComponent<Button>(gameObject, "ImmediatelyBinding");
        GetVerificationCode.onClick.AddListener(delegate
        {
        });
        ImmediatelyBinding.onClick.AddListener(delegate
        {
        });
    }
}
