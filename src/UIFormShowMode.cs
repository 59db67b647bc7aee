namespace GameFrameWork
{
    /// <summary>
    /// How opening a form treats the forms already open. Normal leaves them as they are.
    /// </summary>
    public enum UIFormShowMode
    {
        Normal,//普通
    }
}
