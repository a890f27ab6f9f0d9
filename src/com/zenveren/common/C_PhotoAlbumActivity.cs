/*
 * Bridges to an Android photo-album plugin over JNI. GetInstamce creates the singleton, registers
 * a Java callback proxy with the photo tools class and fetches the Java album instance that
 * S_OpenPhotoAlbum calls. Replies arrive in I_Callback_Msgs.onCallback, which updates isPermit for
 * permission messages and forwards every message to the static delegate set by S_SetCallback.
 */
using System;
using UnityEngine;

namespace com.zenveren.common {
    public class C_PhotoAlbumActivity {
        static C_PhotoAlbumActivity instance;
        static Action<int, string, string[]> d_onCallback;
        I_Callback_Msgs i_Callback_Msg001;

        static AndroidJavaClass pluginClass;
        static AndroidJavaObject obj;

        public static C_PhotoAlbumActivity GetInstamce() {
            if (instance == null) {
                instance = new C_PhotoAlbumActivity();
                instance.S_Init();
                instance.S_Init_OpenPhoto();
            }
            return instance;
        }

        public static void S_SetCallback(Action<int, string, string[]> d_onCallback) {
            C_PhotoAlbumActivity.d_onCallback = d_onCallback;
        }


        /// <summary>
        /// Created by the static initializer when the type is first used, so touching this class at
        /// all requires the Android Java runtime.
        /// </summary>
        static AndroidJavaClass j_PhotoTools = new AndroidJavaClass("com.zenveren.common.PhotoAlbum.C_PhotoTools");
        public void S_Init() {
            Debug.Log("打开手机相册.--SDK_________初始化-开始");

            i_Callback_Msg001 = new I_Callback_Msgs();
            // Hands the proxy to the Java side so it can call onCallback.
            j_PhotoTools.CallStatic("S_init", new object[] { i_Callback_Msg001 });

            Debug.Log("打开手机相册.--SDK_________初始化-完成");
        }

        public string S_getAlbumStorageDir() {
            return j_PhotoTools.CallStatic<string>("S_getAlbumStorageDir");
        }

        public void S_refreshImagePath(string imagePath) {
            j_PhotoTools.CallStatic("S_refreshImagePath", new object[] { imagePath });
        }

        void S_Init_OpenPhoto() {
            Debug.Log("打开手机相册.--SDK_________初始化-开始");

            pluginClass = new AndroidJavaClass("com.zenveren.common.PhotoAlbum.C_PhotoAlbumActivity");
            obj = pluginClass.CallStatic<AndroidJavaObject>("GetInstance");

            Debug.Log("打开手机相册.--SDK_________初始化-完成");
        }


        public void S_OpenPhotoAlbum(Action<string> d_onCallback) {
            // obj is set only by S_Init_OpenPhoto, so GetInstamce must have run first.
            obj.Call("S_Open");
        }



        internal class I_Callback_Msgs : AndroidJavaProxy {
            public I_Callback_Msgs() : base("com.zenveren.common.Tools.I_Callback_Msgs") { }          //  带上接口的包名路径
            public void onCallback(int type, String typeName, String[] msgs) {
                // A permission message is matched by type 1 or the name "permit". Only a first
                // entry of "1" means granted, and msgs must have at least one entry.
                if (type == 1  || typeName == "permit") {
                    isPermit = msgs[0] == "1" ? true : false;
                }

                // The message is forwarded even after a permission update, and it is only logged
                // if no delegate is set.
                if (d_onCallback != null) {
                    d_onCallback(type, typeName, msgs);
                } else {
                    Debug.LogErrorFormat("回调事件...未设置.............");
                }
            }
        }

        /// <summary>
        /// Stays false until the plugin reports permission.
        /// </summary>
        public static bool isPermit { get; private set; }
    }
}
