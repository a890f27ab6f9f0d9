/// <summary>
/// SDK发给Lua的事件号
/// </summary>
public class SDKMsgDefine
{
    /// <summary>
    /// Both constants only alias EventCode values, so they change whenever EventCode does.
    /// </summary>
    public const int NotchCallBack = EventCode.EVENT_SCREENORIENTATION_CHANGED;
    public const int IosPayCallback = EventCode.EVENT_IOSPAYCALLBACK;
}
