/*
 * Passes each statistics event straight to the static Java method of the same name, with its
 * arguments unchanged and no result read back. The Java class is bound once, when the C# type is
 * first used, and GetInstance builds one stateless instance on its first call.
 */
using UnityEngine;

namespace com.zenveren {
    /// <summary>
    /// 百度统计:把玩家事件转给安卓插件com.zenveren.C_BaiDuSDKAgent
    /// </summary>
    public class C_BaiDuSDKAgent {
        static C_BaiDuSDKAgent instance;
        static AndroidJavaClass j_Agent = new AndroidJavaClass("com.zenveren.C_BaiDuSDKAgent");

        public static C_BaiDuSDKAgent GetInstance() {
            if (instance == null) {
                instance = new C_BaiDuSDKAgent();
            }
            return instance;
        }

        public void Init() {
            // No check here ties the Send methods to an earlier Init call.
            j_Agent.CallStatic("Init");
        }

        public void SendRegister(string userId) {
            j_Agent.CallStatic("SendRegister", userId);
        }

        public void SendLogin(string userId) {
            j_Agent.CallStatic("SendLogin", userId);
        }

        public void SendCreateRole(string roleId) {
            j_Agent.CallStatic("SendCreateRole", roleId);
        }

        public void SendUpLevel(int level) {
            j_Agent.CallStatic("SendUpLevel", level);
        }

        public void SendPay(int money) {
            j_Agent.CallStatic("SendPay", money);
        }
    }
}
