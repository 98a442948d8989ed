/// <summary>
/// 表示するヘルプメッセージの内容
/// </summary>
public class HelpMessage
{
    /// <summary>
    /// Sets all three properties straight from the arguments, with no checks; the message may be
    /// null or empty.
    /// </summary>
    public HelpMessage(string msg, bool isAutoClose, bool isShowSettable)
    {
        Message = msg;
        IsAutoClose = isAutoClose;
        IsShowSettable = isShowSettable;
    }

    /// <summary>メッセージ本文</summary>
    public string Message { get; set; }

    /// <summary>自動で閉じるかどうか</summary>
    public bool IsAutoClose { get; set; }

    /// <summary>表示設定が可能かどうか</summary>
    public bool IsShowSettable { get; set; }
}
