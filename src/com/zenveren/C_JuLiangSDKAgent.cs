/*
 * Sends sign-up, login, payment and custom events to static Java methods of the same names on one
 * bound Java class. S_Init also keeps the appid, the only state held; GetInstance builds the
 * single instance on first use.
 */
using UnityEngine;

namespace com.zenveren {
    /// <summary>
    /// 巨量引擎上报:把玩家事件转给安卓插件com.zenveren.C_JuLiangSDKAgent
    /// </summary>
    public class C_JuLiangSDKAgent {
        public string o_appid;
        static C_JuLiangSDKAgent instance;
        static AndroidJavaClass j_Agent = new AndroidJavaClass("com.zenveren.C_JuLiangSDKAgent");

        public static C_JuLiangSDKAgent GetInstance() {
            if (instance == null) {
                instance = new C_JuLiangSDKAgent();
            }
            return instance;
        }

        public void S_Init(string appid, string channel) {
            // o_appid stays null until S_Init runs, then holds the last appid passed.
            this.o_appid = appid;
            j_Agent.CallStatic("S_Init", appid, channel);
        }

        public void S_Register(string method, bool isSuccess) {
            j_Agent.CallStatic("S_Register", method, isSuccess);
        }

        public void S_Login(string method, bool isSuccess) {
            j_Agent.CallStatic("S_Login", method, isSuccess);
        }

        public void S_Pay(string contentType, string contentName, string contentId, int contentNumber, string paymentChannel, string currency, bool isSuccess, int currencyAmount) {
            // Eight arguments in this exact order; the int and bool ones become Java int and
            // boolean, so the Java signature must match.
            j_Agent.CallStatic("S_Pay", contentType, contentName, contentId, contentNumber, paymentChannel, currency, isSuccess, currencyAmount);
        }

        public void S_Pay2(string json) {
            j_Agent.CallStatic("S_Pay2", json);
        }

        public void S_CustomEvent(string eventName, string[] keys, string[] values) {
            j_Agent.CallStatic("S_CustomEvent", eventName, keys, values);
        }

        public void S_PredefinedEvent(string eventName, params object[] args) {
            // params wraps eventName and args into one array here, so Java gets args as a single
            // Object[] second argument, not spread out.
            j_Agent.CallStatic("S_PredefinedEvent", eventName, args);
        }
    }
}
