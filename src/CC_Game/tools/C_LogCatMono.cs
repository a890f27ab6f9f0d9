/*
 * Keeps one MonoBehaviour alive across scene loads to drive C_LogCat. Each frame it stamps a
 * shared time-and-frame string, every 120 s it triggers old log deletion, and it saves logs when
 * focus is lost or the object is destroyed.
 */
using CS_Util;
using System.Net;
using UnityEngine;

namespace CC_Game.tools
{
    internal class C_LogCatMono : MonoBehaviour
    {
        private static C_LogCatMono instance;


        internal static C_LogCatMono GetInstance()
        {
            if (instance == null)
            {
                var go = new GameObject("C_LogCatMono");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<C_LogCatMono>();
            }
            return instance;
        }

        void Start()
        {


        }

        float lastDelectTime;
        float lastShowMemoryTime;
        // Update is called once per frame
        void Update()
        {
            if (C_LogCat._instance == null)
                return;

            // Skips frames until C_LogCat exists and has a local log or a TCP connection. The
            // stamp combines real seconds since startup with the frame count, so all entries in
            // one frame share it.
            if (C_LogCat._instance.localLog == null && C_LogCat._instance.o_tcpConnect2T4L == null)
                return;

            //每帧统一 不重复统计
            C_LogCat._instance.currentTime = (Time.realtimeSinceStartup) + "_" + Time.frameCount;


            // lastDelectTime starts at 0, so the first deletion runs once Time.time passes 0, then
            // every 120 s of scaled time.
            if (lastDelectTime < Time.time)
            {
                lastDelectTime = 120 + Time.time;//两分钟清除一次
                C_LogCat.S_BackDelectLogFile();
            }
        }

        private void OnDestroy()
        {

            C_LogTxtSave.S_SaveData();
        }

        private void OnApplicationFocus(bool focus)
        {
            // Saves only on focus loss, not on focus gain.
            if (focus == false)
            {
                C_LogTxtSave.S_SaveData();
            }
        }
        string GetIp(string domainName)
        {
            System.Net.IPAddress[] address = Dns.GetHostEntry(domainName).AddressList;
            for (int i = 0; i < address.Length; i++)
            {
                Debug.LogFormat("域名解析ip_{0}_____{1}", i, address[i]);
            }
            return address[0] + "";
        }
    }

    internal class cpp_log_output
    {
        const string LUADLL = "ulua";
    }
}
