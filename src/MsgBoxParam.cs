/// <summary>
/// Holds a message box's text plus optional confirm and cancel callbacks.
/// </summary>
public class MsgBoxParam
{
    public delegate void Confirm();
    public delegate void Cancel();
    public string strMessage;
    public Confirm confirm;
    public Cancel cancel;
}
