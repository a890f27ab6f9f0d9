/*
 * Reads device identifiers, each from the static Java method of the same name on one bound Java
 * class, returning the string the Java side gives. Nothing is cached, so every call crosses to
 * Java again. GetInstance builds the one stateless instance on first use.
 */
using UnityEngine;

namespace com.zenveren.common {
    /// <summary>
    /// 设备标识(由安卓插件com.zenveren.common.C_DeviceInfo提供)
    /// </summary>
    public class C_DeviceInfo {
        static C_DeviceInfo instance;
        static AndroidJavaClass j_DeviceInfo = new AndroidJavaClass("com.zenveren.common.C_DeviceInfo");

        public static C_DeviceInfo GetInstance() {
            if (instance == null) {
                instance = new C_DeviceInfo();
            }
            return instance;
        }

        public string idfa() {
            return j_DeviceInfo.CallStatic<string>("idfa");
        }

        public string imei() {
            return j_DeviceInfo.CallStatic<string>("imei");
        }

        public string oaid() {
            return j_DeviceInfo.CallStatic<string>("oaid");
        }

        public string android_id() {
            return j_DeviceInfo.CallStatic<string>("android_id");
        }

        public string mac() {
            return j_DeviceInfo.CallStatic<string>("mac");
        }
    }
}
