/*
 * Collects the application's log messages. Every message goes into the local HTML log
 * (C_LogTxtSave under the persistent data path); when Application.absoluteURL names a collector,
 * each line is also sent over a C_TcpConnectT2L4 connection to that host and port. Old log files
 * are deleted by S_BackDelectLogFile, which C_LogCatMono calls every two minutes.
 */
using CS_Module.Socket;
using CS_Util;
using System;
using System.IO;
using UnityEngine;

namespace CC_Game.tools
{
    public class C_LogCat
    {
        internal static C_LogCat _instance;
        internal C_LogTxtSave localLog;
        internal C_TcpConnectT2L4 o_tcpConnect2T4L;
        internal string currentTime;

        /// <summary>
        /// 日志文件保留天数
        /// </summary>
        const int keepDays = 3;

        public static C_LogCat GetInstance()
        {
            if (_instance == null)
            {
                _instance = new C_LogCat();
            }
            return _instance;
        }

        public void S_Init()
        {
            Application.logMessageReceivedThreaded -= S_OnLog;
            Application.logMessageReceivedThreaded += S_OnLog;
            if (localLog != null)
                return;
            localLog = new C_LogTxtSave(SystemInfo.deviceModel, Application.persistentDataPath);
            C_LogCatMono.GetInstance();

            if (!string.IsNullOrEmpty(Application.absoluteURL))
            {
                Uri uri = new Uri(Application.absoluteURL);
                var parameter = new C_TcpConnectT2L4.C_Parameter(uri.Host, (ushort)uri.Port, uri.HostNameType == UriHostNameType.IPv6);
                parameter.d_ConnectResultCallBack = S_OnConnect;
                C_TcpConnectT2L4.S_BeginConnect(parameter);
            }
        }

        void S_OnConnect(C_TcpConnectT2L4 connect)
        {
            o_tcpConnect2T4L = connect;
        }

        void S_OnLog(string condition, string stackTrace, LogType type)
        {
            string time = currentTime;
            lock (this)
            {
                localLog.S_AddLog((byte)type, type.ToString(), time, condition, stackTrace);
            }
            var tcp = o_tcpConnect2T4L;
            if (tcp != null)
            {
                tcp.S_SendMessage(1, (byte)type, time + " " + condition + "\n" + stackTrace);
            }
        }

        /// <summary>
        /// 删除超过保留天数的日志文件
        /// </summary>
        public static void S_BackDelectLogFile()
        {
            if (_instance == null || _instance.localLog == null)
                return;
            string dir = _instance.localLog.prefixPath + "/logList";
            if (!Directory.Exists(dir))
                return;
            DateTime limit = DateTime.Now.AddDays(-keepDays);
            foreach (string file in Directory.GetFiles(dir, "*.html", SearchOption.AllDirectories))
            {
                if (File.GetLastWriteTime(file) < limit)
                {
                    File.Delete(file);
                }
            }
        }
    }
}
