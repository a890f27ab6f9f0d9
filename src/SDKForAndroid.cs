/*
 * Implements SDKBase on Android by turning each call into a static method call on a Java class
 * through a cached AndroidJavaClass handle. The constructor creates the handle for com.sdk.API and
 * registers a UnityCallback proxy. The Java side reports events back through that proxy, and
 * SendMessage passes them to the delegate that SDKMgr holds in d_callback. Most methods skip the
 * call when the handle is null. Login, SendRoleInfo, Pay and ZhiFuBaoPay call it directly. The QG
 * and CreteRoleFinish methods first create a handle for sdk.API when none is present.
 */
using System;
using UnityEngine;

// 该类为c#与Android 交互的SDKAPI
public class SDKForAndroid : SDKBase
{
    /// <summary>
    /// Handle whose static methods receive every call in this class. It is set in the constructor
    /// and, in the QG and role methods, created again when it is null.
    /// </summary>
    private AndroidJavaClass jc;

    //---------------------------------------------------------------------------------------
    // 构造
    //---------------------------------------------------------------------------------------
    public SDKForAndroid()
    {
        // The handle is created before the try block, so a failed SetCallback is only logged and
        // the handle stays usable for the other calls.
        jc = new AndroidJavaClass("com.sdk.API");
        try
        {
            // The proxy stands in for the Java interface com.sdk.UnityCallback. Java calls on that
            // interface run UnityCallback.SendMessage below.
            jc.CallStatic("SetCallback", new UnityCallback("com.sdk.UnityCallback"));
        }
        catch (Exception e)
        {
            // Construction still completes, but no callback is registered, so events from Java
            // never reach d_callback.
            Debug.Log("SDKMgr缺少.....com.sdk.API.SetCallback..方法...Message==" + e.Message + "\n...StackTrace==" + e.StackTrace);
        }
    }

    //---------------------------------------------------------------------------------------
    // 初始化
    //---------------------------------------------------------------------------------------
    public override void Init()
    {
        if (jc != null)
        {
            // No value comes back to C#; the Java side only receives the call.
            jc.CallStatic("Init");
        }
    }

    //---------------------------------------------------------------------------------------
    // 更新
    //---------------------------------------------------------------------------------------
    public override void UpdateGame(string url)
    {
        if (jc != null)
        {
            Debug.Log("开始向JAVA请求下载APK");
            // The argument is forwarded as given. SDKMgr.Update passes the saved file path of a
            // finished download here, while SDKMgr.IOSDownload passes the update URL.
            jc.CallStatic("UpdateGame", url);
        }
    }
    //---------------------------------------------------------------------------------------
    // 获取版本号
    //---------------------------------------------------------------------------------------
    public override void GetVersion()
    {
        if (jc != null)
        {
            // Nothing is returned here; SDKMgr.GetVersionCallBack is the method that stores a
            // version string into GameConfig.
            jc.CallStatic("GetVersion");
        }
    }

    public override void SetOpenLog()
    {
        if (jc != null)
        {
            jc.CallStatic("SetOpenLog");
        }
    }

    public override void GetPlatform()
    {
        if (jc != null)
        {
            jc.CallStatic("GetPlatform");
        }
    }

    //---------------------------------------------------------------------------------------
    // 开始登陆
    //---------------------------------------------------------------------------------------
    public override void Login()
    {
        Debug.LogFormat("开始调用安卓Login接口");
        // This call has no null check, so it relies on the constructor having set jc.
        jc.CallStatic("Login");        
    }



    //---------------------------------------------------------------------------------------
    // 角色名
    //---------------------------------------------------------------------------------------
    public override void SendRoleInfo(string roleInfo)
    {
        // Also calls jc directly; the role info string is passed on unchanged.
        jc.CallStatic("SendRoleInfo", roleInfo);        
    }

    //---------------------------------------------------------------------------------------
    // 支付
    //---------------------------------------------------------------------------------------
    public override void Pay(string prepayId, string nonceStr, string sign)
    {

        Debug.Log("开始调用安卓Pay接口");
        // The three strings reach the Java Pay method in this order. SDKMgr.PayCallBack is the
        // method that parses a result code string.
        jc.CallStatic("Pay", prepayId, nonceStr, sign);        
    }

    public override void ZhiFuBaoPay(string orderInfo)
    {

        Debug.Log("开始调用安卓ZhiFuBaoPay接口");
        // The order info string goes to Java unchanged.
        jc.CallStatic("ZhiFuBaoPay", orderInfo);
    }

    //---------------------------------------------------------------------------------------
    // 分享
    //---------------------------------------------------------------------------------------
    public override void Share(Plantform plant, string shareInfo)
    {
        if (jc != null)
        {
            // The Plantform value is sent as its underlying integer, so the Java side has to use
            // the same numbering as the C# enum.
            jc.CallStatic("Share", (int)plant, shareInfo);
        }
    }

    //---------------------------------------------------------------------------------------
    // 友盟玩家数据
    //---------------------------------------------------------------------------------------

    public override void OnProfileSignIn(string provider, string userId)
    {
        if (jc != null)
        {
            // The provider and user id are forwarded unchanged.
            jc.CallStatic("OnProfileSignIn", provider, userId);
        }
    }

    public override void OnProfileSignOff()
    {
        if (jc != null)
        {
            jc.CallStatic("OnProfileSignOff");
        }
            
    }

    public override void UmengPay(double money, double diamond)
    {
        if (jc != null)
        {
            // Unity builds the JNI signature from the argument types, so the Java UmengPay method
            // needs two double parameters.
            jc.CallStatic("UmengPay", money, diamond);
        }
    }

    //---------------------------------------------------------------------------------------
    // 退出登陆
    //---------------------------------------------------------------------------------------
    public override void LogOut()
    {
        if (jc != null)
        {
            jc.CallStatic("LogOut");
        }
    }

    //---------------------------------------------------------------------------------------
    // 退出游戏
    //---------------------------------------------------------------------------------------
    public override void QuitGame()
    {
        if (jc != null)
        {
            jc.CallStatic("QuitGame");
        }
    }

    //---------------------------------------------------------------------------------------
    // 友盟自定义事件埋点
    //---------------------------------------------------------------------------------------
    public override void UMEventReport(string eventId, string eventData)
    {
        if (jc != null)
        {
            Debug.Log("开始调用安卓UMEventReport接口");
            // eventId and eventData pass through unchanged.
            jc.CallStatic("UMEventReport", eventId, eventData);
        }
    }

    //---------------------------------------------------------------------------------------
    // 玩家信息接口  
    //--------------------------------------------------------------------------------------
    public override void QGRoleInfo(string roleId, string roleLevel, string roleName, string serverName, string vipLevel)
    {
     
        // When jc is null, this creates and keeps a handle for the class name sdk.API rather than
        // the constructor's com.sdk.API. All later calls on this instance then use that handle.
        if (jc == null)
        {
            jc = new AndroidJavaClass("sdk.API");
        }
        Debug.Log("开始调用安卓QGRoleInfo接口");
        // The Java method called is SaveQGRoleInfo, and all five values are sent as strings.
        jc.CallStatic("SaveQGRoleInfo", roleId, roleLevel, roleName, serverName, vipLevel);
    }
    //---------------------------------------------------------------------------------------
    // 订单信息接口  
    //--------------------------------------------------------------------------------------
    public override void QGOrderInfo(string orderSubject, string orderId, string extra_paras, double amount, string callbackUrl, string goodsId)
    {

        if (jc == null)
        {
            jc = new AndroidJavaClass("sdk.API");
        }
        Debug.Log("开始调用安卓QGOrderInfo接口");
        // amount is the only argument that is not a string, so SaveQGOrderInfo receives it as a
        // double.
        jc.CallStatic("SaveQGOrderInfo", orderSubject, orderId, extra_paras, amount, callbackUrl, goodsId);
    }

    //---------------------------------------------------------------------------------------
    // 玩家创建完角色  
    // roleId
    //--------------------------------------------------------------------------------------
    public override void CreteRoleFinish(string roleId)
    {
        if (jc == null)
        {
            jc = new AndroidJavaClass("sdk.API");
        }
        Debug.Log("开始调用安卓CreteRoleFinish接口：" + roleId);
        jc.CallStatic("CreteRoleFinish", roleId);
    }


    /// <summary>
    /// An AndroidJavaProxy implementing the Java interface named in its constructor, so Java calls
    /// on that interface run the C# methods below.
    /// </summary>
    public class UnityCallback : AndroidJavaProxy
    {
        public UnityCallback(string unityCallbackClassName)
            : base(unityCallbackClassName)
        {
        }

        /// <summary>
        /// Passes the message type, its name and three payload strings to every handler added
        /// through SDKMgr.S_SetCallback. The message is dropped when SDKMgr has no instance yet or
        /// no handler has been added.
        /// </summary>
        public void SendMessage(int msgType,string msgTypeName, string msg1, string msg2,string msg3)
        {
            if (SDKMgr.Instance != null && SDKMgr.Instance.d_callback != null)
            {
                SDKMgr.Instance.d_callback(msgType, msgTypeName, msg1, msg2, msg3); 
            }            
        }
    }
}
