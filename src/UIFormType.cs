namespace GameFrameWork
{
    /// <summary>
    /// Where a form sits among the open forms: Normal forms at the bottom, Fixed forms over them,
    /// PopUp forms over both.
    /// </summary>
    public enum UIFormType
    {
        Normal,//普通窗体
        Fixed,//固定窗体
        PopUp,//弹出窗体
    }
}
