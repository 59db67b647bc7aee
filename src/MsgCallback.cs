namespace GameFrameWork
{
    /// <summary>
    /// The listeners Messenger calls, with no, one or two arguments.
    /// </summary>
    public delegate void MsgCallback();
    public delegate void MsgCallback<T>(T arg1);
    public delegate void MsgCallback<T, U>(T arg1, U arg2);
}
