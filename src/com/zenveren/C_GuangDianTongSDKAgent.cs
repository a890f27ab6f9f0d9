/*
 * Passes each event straight to the static Java method of the same name on one bound Java class,
 * reading no result; GetInstance builds one stateless instance on first use. Register and login
 * each have a separate finish method, and payment has two: SendPayWay with the channel alone and
 * SendPay with the whole order.
 */
using UnityEngine;

namespace com.zenveren {
    /// <summary>
    /// 广点通上报:把玩家事件转给安卓插件com.zenveren.C_GuangDianTongSDKAgent
    /// </summary>
    public class C_GuangDianTongSDKAgent {
        static C_GuangDianTongSDKAgent instance;
        static AndroidJavaClass j_Agent = new AndroidJavaClass("com.zenveren.C_GuangDianTongSDKAgent");

        public static C_GuangDianTongSDKAgent GetInstance() {
            if (instance == null) {
                instance = new C_GuangDianTongSDKAgent();
            }
            return instance;
        }

        public void Init() {
            j_Agent.CallStatic("Init");
        }

        public void SendRegister(string userId) {
            j_Agent.CallStatic("SendRegister", userId);
        }

        public void SendRegisterFinish(string userId) {
            j_Agent.CallStatic("SendRegisterFinish", userId);
        }

        public void SendLoginFinish(string userId) {
            j_Agent.CallStatic("SendLoginFinish", userId);
        }

        public void SendCreateRole(string roleId) {
            j_Agent.CallStatic("SendCreateRole", roleId);
        }

        public void SendUpLevel(int level) {
            j_Agent.CallStatic("SendUpLevel", level);
        }

        public void SendPayWay(string payWay) {
            j_Agent.CallStatic("SendPayWay", payWay);
        }

        /// <summary>
        /// The Java method is looked up by these argument types in this order, three strings then
        /// an int, so the Java side must take exactly that.
        /// </summary>
        public void SendPay(string orderId, string itemName, string payWay, int money) {
            j_Agent.CallStatic("SendPay", orderId, itemName, payWay, money);
        }
    }
}
