/*
 * Drives an SDK through one Java class: login, cancel, role upload and both pay calls go to static
 * Java methods of the same names. The first GetInstance makes the instance and registers an
 * I_Callback proxy; onCallback hands each result's type and four strings to the delegate from
 * S_SetCallback. A result that arrives while no delegate is set is dropped, so set it before
 * S_login.
 */
using System;
using UnityEngine;

namespace com.zenveren {
    /// <summary>
    /// 西古运营SDK:登录、角色上报、支付转给安卓插件com.zenveren.xiguSDKAgent,结果由插件回调
    /// </summary>
    public class xiguSDKAgent {
        public static bool isUse;
        static xiguSDKAgent instance;
        static AndroidJavaClass j_Agent = new AndroidJavaClass("com.zenveren.xiguSDKAgent");
        Action<int, string, string, string, string> d_onCallback;

        public static xiguSDKAgent GetInstance() {
            if (instance == null) {
                instance = new xiguSDKAgent();
                // Registration runs only within the first GetInstance, so later S_SetCallback
                // calls swap the delegate without touching the Java side.
                j_Agent.CallStatic("S_init", new I_Callback(instance));
            }
            return instance;
        }

        public void S_SetCallback(Action<int, string, string, string, string> d_onCallback) {
            this.d_onCallback = d_onCallback;
        }

        public void S_login() {
            j_Agent.CallStatic("S_login");
        }

        public void S_CancelLogin() {
            j_Agent.CallStatic("S_CancelLogin");
        }

        public void S_UploadRole(string serverId, string serverName, string roleId, string roleName, string roleLevel, string type) {
            j_Agent.CallStatic("S_UploadRole", serverId, serverName, roleId, roleName, roleLevel, type);
        }

        public void S_AndroidPay(string productId, string productName, int price, string orderId, string serverId, string serverName, string roleId, string roleName, string roleLevel, string extend) {
            j_Agent.CallStatic("S_AndroidPay", productId, productName, price, orderId, serverId, serverName, roleId, roleName, roleLevel, extend);
        }

        /// <summary>
        /// Unlike S_AndroidPay, this sends no serverName or roleLevel; price is an int in both.
        /// </summary>
        public void S_IosPay(string productId, string productName, int price, string orderId, string serverId, string roleId, string roleName, string extend) {
            j_Agent.CallStatic("S_IosPay", productId, productName, price, orderId, serverId, roleId, roleName, extend);
        }

        internal class I_Callback : AndroidJavaProxy {
            xiguSDKAgent agent;
            public I_Callback(xiguSDKAgent agent) : base("com.zenveren.common.Tools.I_Callback_Msgs5") {
                this.agent = agent;
            }
            public void onCallback(int type, string msg1, string msg2, string msg3, string msg4) {
                // The delegate is read as each result arrives, so replacing it takes effect from
                // the next result on.
                if (agent.d_onCallback != null) {
                    agent.d_onCallback(type, msg1, msg2, msg3, msg4);
                }
            }
        }
    }
}
