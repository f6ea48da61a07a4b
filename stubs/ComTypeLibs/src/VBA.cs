// Stand-in for the VBA type library: the message-box enums that 009 ZenriZo's declarations use (VB's values).
namespace VBA
{
    public enum VbMsgBoxStyle
    {
        vbOKOnly = 0,
        vbOKCancel = 1
    }

    public enum VbMsgBoxResult
    {
    }
}
