/// <summary>
/// Integer codes of the kind EventManager uses as keys for its listeners. Negative codes cover
/// connection, input, resource request and platform callbacks, and positive codes cover game-state
/// changes such as stats, chat, login, map change and animator events.
/// </summary>
public class EventCode
{
    /// <summary>
    /// 0为测试事件
    /// </summary>
    public const int EVENT_TEST_TEST = 0;
    /// <summary>
    /// Two constants with the same value would share one listener list, so each new code needs a
    /// value not used here.
    /// </summary>
    public const int EVENT_SOCKET_CONNECTED = -1;
    public const int EVENT_SOCKET_DISCONNECT = -2;
    public const int EVENT_CLICK_OBJ = -30;
    public const int EVENT_CLICK_OBJ_ARRAY = -31;
    /// <summary>
    /// invokeResult
    /// </summary>
    public const int EVENT_INVOKE_RESULT = -101;
    public const int EVENT_DRAG_START = -102;
    public const int EVENT_DRAG_END = -103;
    public const int EVENT_REQUEST_RES_OK = -110;
    public const int EVENT_REQUEST_RES_FAILED = -111;
    public const int EVENT_REQUEST_OPT_DESC = -112;
    public const int EVENT_SCREENORIENTATION_CHANGED = -201;
    public const int EVENT_IOSPAYCALLBACK = -203;      // IOS在违规内购下的支付回调
    public const int EVENT_SAVEOK = -210;
    public const int EVENT_CHECK_UPDATE_CALLBACK = -211;
    /// <summary>
    /// HP变化
    /// </summary>
    public const int EVENT_HP_CHANGED = 1001;

    public const int EVENT_MP_CHANGED = 1002;
    /// <summary>
    /// 更新快捷物品栏
    /// </summary>
    public const int EVENT_UPDATE_FAST_ITEM = 1011;
    /// <summary>
    /// 聊天记录改变
    /// </summary>
    public const int EVENT_CHAT_CHANGED = 1012;
    /// <summary>
    /// 聊天记录发送
    /// </summary>
    public const int EVENT_CHAT_SEND = 1013;
    public const int EVENT_CHAT_PRIVATE = 1014;
    public const int EVENT_CHAT_ROLE = 1015;
    public const int EVENT_System_Notice = 1016;
    /// <summary>
    /// 角色登陆了
    /// </summary>
    public const int EVENT_ROLE_LOGINED = 1020;
    /// <summary>
    /// A matching pair of codes, one for before and one for after a map change.
    /// </summary>
    public const int EVENT_PRE_GOMAP = 1021;
    public const int EVENT_POST_GOMAP = 1022;

    // 公告改变
    public const int EVENT_ANNOUCE_CHANGED = 1030;
    // 刷新boss玩家信息协议
    public const int EVENT_BOSS_REFRESH = 1031;
    /// <summary>
    /// Animator事件
    /// </summary>
    public const int EVENT_Animator_OnStateEnter = 1110;

    public const int EVENT_Animator_OnStateExit = 1111;

    public const int EVENT_Animator_DeadEvent = 1204;
    public const int EVENT_Animator_MoveSoundFromAni = 1208;
    public const int EVENT_Animator_MoveSoundFromAni2 = 1209;

    public const int EVENT_OnApplicationPause = 1230;
}
