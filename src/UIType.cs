namespace GameFrameWork
{
    /// <summary>
    /// The settings a form gives in its Awake; UIManager reads them when it first loads the form.
    /// </summary>
    public class UIType
    {
        /// <summary>
        /// 窗体类型
        /// </summary>
        public UIFormType UIForms_Type = UIFormType.Normal;
        /// <summary>
        /// 窗体显示方式
        /// </summary>
        public UIFormShowMode UIForms_ShowMode = UIFormShowMode.Normal;
        /// <summary>
        /// 是否可以返回 (kept for the forms that set it; nothing reads it yet)
        /// </summary>
        public bool UI_IsCanBack = false;
    }
}
