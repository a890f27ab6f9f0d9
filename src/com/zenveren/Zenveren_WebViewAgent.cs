/*
 * Sends a URL and a rectangle to a Java class and routes its replies back to C#. The first
 * GetInstance creates the instance and registers an I_Callback proxy with Java; replies reach
 * onCallback, which forwards them to the delegate from S_SetCallback or drops them when none is
 * set.
 */
using System;
using UnityEngine;

namespace com.zenveren {
    /// <summary>
    /// 网页视图:在屏幕区域内打开网址,由安卓插件com.zenveren.Zenveren_WebViewAgent显示并回调
    /// </summary>
    public class Zenveren_WebViewAgent {
        public static bool isUse;
        static Zenveren_WebViewAgent instance;
        static AndroidJavaClass j_Agent = new AndroidJavaClass("com.zenveren.Zenveren_WebViewAgent");
        Action<int, string, string, string, string> d_onCallback;

        public static Zenveren_WebViewAgent GetInstance() {
            if (instance == null) {
                instance = new Zenveren_WebViewAgent();
                j_Agent.CallStatic("S_init", new I_Callback(instance));
            }
            return instance;
        }

        public void S_SetCallback(Action<int, string, string, string, string> d_onCallback) {
            this.d_onCallback = d_onCallback;
        }

        public void S_OpenUrl(string url, Rect rect) {
            // The casts truncate, so a rect of (10.7, 20.2, 300.9, 400.5) is sent as 10, 20, 300,
            // 400.
            j_Agent.CallStatic("S_OpenUrl", url, (int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height);
        }

        internal class I_Callback : AndroidJavaProxy {
            Zenveren_WebViewAgent agent;
            public I_Callback(Zenveren_WebViewAgent agent) : base("com.zenveren.common.Tools.I_Callback_Msgs5") {
                this.agent = agent;
            }
            /// <summary>
            /// AndroidJavaProxy finds this method by name when Java calls the interface, so its
            /// name and parameters must stay as they are.
            /// </summary>
            public void onCallback(int type, string msg1, string msg2, string msg3, string msg4) {
                if (agent.d_onCallback != null) {
                    agent.d_onCallback(type, msg1, msg2, msg3, msg4);
                }
            }
        }
    }
}
