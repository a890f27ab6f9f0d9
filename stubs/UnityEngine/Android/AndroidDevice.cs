// Stand-in for the Android device behind AndroidJavaClass (engine stand-in; see README): one
// small table of answers per Java class that the scripts name, with figures read from this
// machine. Callbacks reach the scripts the way the device's plug-ins send them: through the
// registered AndroidJavaProxy, or UnitySendMessage to the "SDKMgr" object, on the main thread in
// the next frame (not inside the Java call), as Unity delivers them. Payments answer unpaid.
// Unknown calls return default values and are logged once. Every call is recorded.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using UnityEngine.Networking;

namespace UnityEngine
{
    public static class AndroidDevice
    {
        public static readonly List<string> Calls = new List<string>();
        static readonly HashSet<string> unknown = new HashSet<string>();
        static readonly Dictionary<string, AndroidJavaProxy> proxies = new Dictionary<string, AndroidJavaProxy>();
        static readonly List<(Func<bool> ready, Action then)> pending = new List<(Func<bool>, Action)>();
        const string NoAnswer = "\0";

        // The user's answer to the storage permission request (granted unless a run says otherwise).
        public static bool StoragePermission = true;

        delegate object Table(AndroidJavaObject self, string method, object[] args);

        static readonly Dictionary<string, Table> classes = new Dictionary<string, Table>
        {
            ["com.sdk.API"] = SdkApi,
            ["sdk.API"] = SdkApi,
            ["com.pip.Platform"] = (self, m, a) => m switch
            {
                "getWifiSignalStrength" => WifiLevel((int)a[0]),
                "getBatteryLevel" => BatteryLevel(),
                "getAvailMemory" => (int)Math.Min(int.MaxValue, MemInfo("MemAvailable")),
                "getTotalMemory" => (int)Math.Min(int.MaxValue, MemInfo("MemTotal")),
                "getStorgePath" => Application.persistentDataPath,
                _ => NoAnswer
            },
            ["com.zenveren.common.devices.C_Memory"] = (self, m, a) => m switch
            {
                "S_GetMemoryInfo" or "getMemoryInfo" => string.Format("total:{0:F0}MB,avail:{1:F0}MB,process:{2:F0}MB",
                    MemInfo("MemTotal") / 1048576f, MemInfo("MemAvailable") / 1048576f, ProcessMB()),
                "getCurrentProcessMemory" => ProcessMB(),
                "getSystemTotalMemory" => MemInfo("MemTotal") / 1048576f,
                _ => NoAnswer
            },
            ["com.zenveren.common.PhotoAlbum.C_PhotoTools"] = (self, m, a) => m switch
            {
                "S_init" => Later(() => ((AndroidJavaProxy)a[0]).Invoke("onCallback", new object[] { 1, "permit", new[] { StoragePermission ? "1" : "0" } })),
                "S_getAlbumStorageDir" => Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "DCIM", "Album")).FullName,
                "S_refreshImagePath" => null,
                _ => NoAnswer
            },
            ["com.zenveren.common.PhotoAlbum.C_PhotoAlbumActivity"] = (self, m, a) => m switch
            {
                "GetInstance" => new AndroidJavaObject(self.className),
                "S_Open" => null,
                _ => NoAnswer
            },
            ["com.zenveren.common.C_DeviceInfo"] = (self, m, a) => m switch
            {
                "idfa" or "imei" => "",
                "oaid" => Guid.ParseExact(MachineId(), "N").ToString(),
                "android_id" => MachineId().Substring(16),
                "mac" => Mac(),
                _ => NoAnswer
            },
            ["com.zenveren.C_BaiDuSDKAgent"] = (self, m, a) => null,
            ["com.zenveren.C_GuangDianTongSDKAgent"] = (self, m, a) => null,
            ["com.zenveren.C_JuLiangSDKAgent"] = (self, m, a) => null,
            ["com.zenveren.xiguSDKAgent"] = (self, m, a) => m switch
            {
                "S_init" => proxies[self.className] = (AndroidJavaProxy)a[0],
                "S_login" => Callback(self, "onCallback", 1, "login", Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString("N"), ""),
                "S_CancelLogin" => Callback(self, "onCallback", 2, "logout", "", "", ""),
                "S_UploadRole" => null,
                "S_AndroidPay" or "S_IosPay" => Callback(self, "onCallback", 3, "pay", "-1", (string)a[3], ""),
                _ => NoAnswer
            },
            ["com.zenveren.Zenveren_WebViewAgent"] = (self, m, a) => m switch
            {
                "S_init" => proxies[self.className] = (AndroidJavaProxy)a[0],
                "S_OpenUrl" => OpenUrl(self, (string)a[0]),
                _ => NoAnswer
            },
        };

        // Called by Host.Reset.
        internal static void Reset()
        {
            Calls.Clear();
            unknown.Clear();
            proxies.Clear();
            pending.Clear();
            StoragePermission = true;
        }

        internal static object Answer(AndroidJavaObject self, string method, object[] args)
        {
            args = args ?? new object[0];
            Calls.Add(self.className + "." + method + "(" + string.Join(", ", args.Select(x => x is Array arr ? string.Join("|", arr.Cast<object>()) : x)) + ")");
            object answer = classes.TryGetValue(self.className, out Table table) ? table(self, method, args) : NoAnswer;
            if (answer is string s && s == NoAnswer)
            {
                if (unknown.Add(self.className + "." + method))
                {
                    Debug.LogWarning("Android stand-in: no answer for " + self.className + "." + method + "; returning default");
                }
                // A real AndroidJavaObject call to a method the Java class lacks throws an
                // AndroidJavaException; here an unknown class or method gives null, and only the
                // first such call per class and method logs a warning.
                return null;
            }
            return answer;
        }

        static object SdkApi(AndroidJavaObject self, string m, object[] a)
        {
            switch (m)
            {
                case "SetCallback":
                    proxies[self.className] = (AndroidJavaProxy)a[0];
                    return null;
                case "Init":
                    return UnitySendMessage("SDKMgr", "NotchCallBack", "false");
                case "GetVersion":
                    return UnitySendMessage("SDKMgr", "GetVersionCallBack", Application.version);
                case "GetPlatform":
                    return UnitySendMessage("SDKMgr", "SetPlatformCallBack", null);
                case "SetOpenLog":
                    return UnitySendMessage("SDKMgr", "SetOpenLogCallBack", null);
                case "Login":
                    // The user signs in with WeChat; the app receives the authorization code.
                    return UnitySendMessage("SDKMgr", "StartLogin", Guid.NewGuid().ToString("N"));
                case "Pay":
                case "ZhiFuBaoPay":
                    return UnitySendMessage("SDKMgr", "PayCallBack", "-1");
                case "QuitGame":
                    return UnitySendMessage("SDKMgr", "QuitGame", null);
                case "SaveQGOrderInfo":
                    // The channel SDK's order is not paid; its result comes through the registered callback.
                    return Callback(self, "SendMessage", 3, "pay", "-1", (string)a[1], "");
                case "UpdateGame":
                case "Share":
                case "SendRoleInfo":
                case "OnProfileSignIn":
                case "OnProfileSignOff":
                case "UmengPay":
                case "LogOut":
                case "UMEventReport":
                case "SaveQGRoleInfo":
                case "CreteRoleFinish":
                    return null;
            }
            return NoAnswer;
        }

        // com.unity3d.player.UnityPlayer.UnitySendMessage
        static object UnitySendMessage(string objectName, string method, string message)
        {
            return Later(() => SendMessage(objectName, method, message));
        }

        static void SendMessage(string objectName, string method, string message)
        {
            GameObject go = GameObject.Find(objectName);
            if (go != null)
            {
                if (message == null)
                {
                    go.SendMessage(method, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    go.SendMessage(method, message, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        static object Callback(AndroidJavaObject self, string method, int type, string msg1, string msg2, string msg3, string msg4)
        {
            if (proxies.TryGetValue(self.className, out AndroidJavaProxy proxy))
            {
                Later(() => proxy.Invoke(method, new object[] { type, msg1, msg2, msg3, msg4 }));
            }
            return null;
        }

        // Sends the message in the first frame of the player loop when it is ready (the next frame by default).
        static object Later(Action send, Func<bool> ready = null)
        {
            pending.Add((ready ?? (() => true), send));
            Host.BeforeUpdate -= Step;
            Host.BeforeUpdate += Step;
            return null;
        }

        // The web view loads the page; its result comes back on a later frame.
        static object OpenUrl(AndroidJavaObject self, string url)
        {
            var req = UnityWebRequest.Get(url);
            req.SendWebRequest();
            return Later(() =>
            {
                Callback(self, "onCallback", req.error == null ? 1 : -1, url, req.responseCode.ToString(), req.error ?? "", "");
                req.Dispose();
            }, () => req.isDone);
        }

        static void Step()
        {
            foreach (var p in pending.Where(p => p.ready()).ToList())
            {
                pending.Remove(p);
                p.then();
            }
        }

        static long MemInfo(string key)
        {
            string line = File.ReadLines("/proc/meminfo").First(l => l.StartsWith(key + ":"));
            return long.Parse(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)[1]) * 1024;
        }

        static float ProcessMB()
        {
            return Process.GetCurrentProcess().WorkingSet64 / 1048576f;
        }

        static int BatteryLevel()
        {
            var dir = new DirectoryInfo("/sys/class/power_supply");
            string cap = dir.Exists ? dir.GetDirectories("BAT*").Select(d => Path.Combine(d.FullName, "capacity")).FirstOrDefault(File.Exists) : null;
            // On a machine with no BAT* entry under power_supply, this reports a fixed 100 instead
            // of a measured charge, unlike a real device.
            return cap != null ? int.Parse(File.ReadAllText(cap).Trim()) : 100;
        }

        static int WifiLevel(int levels)
        {
            // /proc/net/wireless: "wlan0: 0000   70.  -40. ..." (link quality out of 70)
            string line = File.Exists("/proc/net/wireless") ? File.ReadLines("/proc/net/wireless").Skip(2).FirstOrDefault() : null;
            if (line == null)
            {
                return 0;
            }
            float quality = float.Parse(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)[2].TrimEnd('.'));
            return Math.Min(levels - 1, (int)(quality / 70f * levels));
        }

        static string MachineId()
        {
            string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "";
            return id.PadRight(32, '0').Substring(0, 32);
        }

        static string Mac()
        {
            var nic = NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length == 6);
            return nic == null ? "02:00:00:00:00:00" : string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("x2")));
        }
    }
}
