using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;

public class GameConfig
{
    public static bool DebugMode = false;
	/// <summary>
	/// MapDataPath and ServerDataPath are built once from dataPath when the class is first
	/// initialized. Where dataPath is null, the concatenation gives just "/bytes/" or
	/// "/serverBytes/".
	/// </summary>
	public static string MapDataPath = dataPath + "/bytes/";
    public static string ServerDataPath = dataPath + "/serverBytes/";
    public static bool LocalMode = true;
    public static string ProjName = "GameCQ";

    public static string LoginMode = null;
    /// <summary>
    /// loadConfig sets clientVersion to Application.version again at its end.
    /// </summary>
    public static string clientVersion = Application.version;
    public static string ChannelCode = "CCCCCPiP";//发布的游戏渠道唯一标示，长度为8位*******此参数的长度必须为8位 CC CCCC PiP
    public static string gameVersion = "nil";
    public static string PlatformID = null;
    public static string Language = "zh_CN";
    public const string clientFilesName = "clientFiles.xml";
    public const string versionsFileName = "versions.xml";

    /// <summary>
    /// Holds the raw strings from config.txt plus keys written in code (LANG, TimeZone,
    /// clientVersion, bundleIdentifier). Keys are case-sensitive, so "lang" from the file and
    /// "LANG" from fillLanguage are separate entries.
    /// </summary>
    private static Dictionary<string, string> config = new Dictionary<string, string>();
    protected static Dictionary<String, String> translationTable = new Dictionary<String, String>();
    protected static Dictionary<String, String> scriptTexts = new Dictionary<String, String>();

    public static bool sdk_umeng = true;
    public static bool sdk_bugly = false;
    public static bool sdk_wx = true;

    public static bool Accountlogin = true;              //账号登录开关
    public static bool Weixinlogin = true;               //微信登录开关
    public static bool isMiniGame = false;              //微信小游戏开关

    public static int userId;
    public static string openId = "";
    public static string userTocken = "";                 //玩家凭证
    public static string dispatch = "xxx";                //联服接口，通过config.txt配置文件赋值
    public static string gateserver = "xxx";              //代理服ip，通过login从联服获得
    public static int apiVersion = 28;
	public static string slogon = "LOGO";
    
	/**
	 * 正式服参数？？
	 */
	public static string baseUrl = "xxx";
	public static string catrack = "http://203.0.113.10:8923/clientlog";
    public static string juliangSdk_appid;
    private static string _luapath;

    /// <summary>
    /// The three backing fields below are written only by loadConfig, and the matching properties
    /// expose them read-only.
    /// </summary>
    private static string channelNumber = "";
    private static string productName = "";
    private static bool canInputChannel = true;

    public static string ChannelNumber
    {
        get { return channelNumber; }

    }

    public static string ProductName
    {
        get { return productName; }

    }

    public static bool CanInputChannel
    {
        get { return canInputChannel; }

    }

    /// <summary>
    /// A missing key yields "" rather than an exception, so an absent key looks the same as a key
    /// with an empty value.
    /// </summary>
    public static string getConfig(string key)
    {
        if (!config.ContainsKey(key)) return "";
        return config[key];
    }

    /// <summary>
    /// Overwrites any existing value, whereas loadConfig keeps the first value it sees for a key.
    /// </summary>
    public static void setConfig(string key, string value)
    {
        config[key] = value;
    }

    public static bool isUseNavMesh = true;     //是否使用unity自带寻路系统
    public static bool isUseXiGuSDK = false;     //是否启用西古SDK
    public static int yunyingSDKType = 0;//0：没有 1：树莓 2：西古 3 华海



    /// <summary>
    ///  获取Lua路径，线上模式采用特殊规则
    /// </summary>
    public static string GetLuaPath()
    {
        // The result depends on LocalMode at the moment of the call, and loadConfig may change
        // LocalMode.
        if (LocalMode)
        {
            // Only the local-mode path is cached, so the first local-mode call fixes that path for
            // the rest of the run.
            if (_luapath == null)
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                    case RuntimePlatform.Android:
                    case RuntimePlatform.WindowsPlayer:
                        // On device and desktop players, scripts sit in Lua under the data folder.
                        // In the editors they come from StreamingAssets/Lua under Assets, and any
                        // other platform falls back to the persistentDataPath root.
                        _luapath = Application.dataPath + "/Lua/";
                        break;
                    case RuntimePlatform.OSXEditor:
                    case RuntimePlatform.WindowsEditor:
                        _luapath = Application.dataPath + "/StreamingAssets/Lua/";
                        break;
                    default:
                        _luapath = Application.persistentDataPath + "/";
                        break;
                }
            }
            return _luapath;
            
        }
        // Outside local mode, the Lua folder follows cachePath and its per-platform rules.
        return cachePath + "/Lua/";
    }
	
	// 返回平台 ：iphone、android、widnows
	public static string Platform {
		get {
			// The macOS editor reports "Windows", and every platform not listed, including the
			// macOS player, gets an empty string.
			switch (Application.platform) {
                case RuntimePlatform.Android: return "Android";
				case RuntimePlatform.IPhonePlayer: return "iPhone";
				case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXEditor:
                    return "Windows";
                default: return "";
			}
		}
    }

    private static bool inited = false;
    private static string _dataPath;
    private static string _dataPathWWW;
    private static string _cachePath;

    /// <summary>
    /// 程序资源目录。
    /// android无权操作，使用dataPathWWW。
    /// ios可通过配置文件干涉访问指定文件
    /// </summary>
    public static string dataPath
    {
        get
        {
            if (!inited)
            {
                // inited is set before the platform checks, so on a platform none of the branches
                // match, the cached value stays null for good.
                inited = true;
                if (Application.platform == RuntimePlatform.Android)
                {
                    // On Android, Application.dataPath is the APK itself, so plain file access to
                    // its contents needs dataPathWWW instead.
                    _dataPath = UnityEngine.Application.dataPath;
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    // On iOS, the bundle's Raw folder is where Unity places StreamingAssets
                    // content.
                    _dataPath = UnityEngine.Application.dataPath + "/Raw";
                }
                else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
                {
                    _dataPath = UnityEngine.Application.dataPath + "/StreamingAssets";
                }
                else if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
                {
                    _dataPath = UnityEngine.Application.dataPath + "/StreamingAssets";
                }
            }
            return _dataPath;
        }
    }
    /// <summary>
    /// 访问程序资源目录，可通过www访问
    /// </summary>
    public static string dataPathWWW
    {
        get
        {
            // The cache test is on null, so on an unmatched platform this is recomputed on every
            // read and still returns null.
            if (_dataPathWWW == null)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    _dataPathWWW = "jar:file://" + UnityEngine.Application.dataPath + "!/assets";
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    _dataPathWWW = "file://" + UnityEngine.Application.dataPath + "/Raw";
                }
                else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
                {
                    _dataPathWWW = "file://" + UnityEngine.Application.dataPath + "/StreamingAssets";
                }
                else if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
                {
                    _dataPathWWW = "file://" + UnityEngine.Application.dataPath + "/StreamingAssets";
                }
            }
            return _dataPathWWW;
        }
    }
    /// <summary>
    /// 设置缓存包路径
    /// </summary>
    /// <remarks>
    /// 需特别注意，不能直接使用path，直接使用缓存中会获取空的数据，需要copy一份副本
    /// </remarks>
    public static string cachePath
    {
        get
        {
            // As with dataPathWWW, an unmatched platform leaves this null and it is re-evaluated
            // on each read.
            if (_cachePath == null)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    _cachePath = Application.persistentDataPath;

                    // The sdcard folder is used only when DebugMode is already true and the marker
                    // file exists. A read before loadConfig runs cannot take this branch, which is
                    // why loadConfig clears the cache afterwards.
                    if (DebugMode && File.Exists("/mnt/sdcard/mango/mangodebug.txt"))
                    {
                        _cachePath = "/mnt/sdcard/mango";
                    }
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    _cachePath = Application.persistentDataPath;
                }
                else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
                {

                    // GetFullPath resolves the "..", so the cache becomes a Cache folder beside
                    // the data folder, e.g. "X/Game_Data/../Cache" becomes "X/Cache". The folder
                    // is created on first read.
                    _cachePath = System.IO.Path.GetFullPath(Application.dataPath + "/../Cache");
                    if (!Directory.Exists(_cachePath))
                    {
                        Directory.CreateDirectory(_cachePath);
                    }
                }
                else if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
                {
                    _cachePath = Application.persistentDataPath;
                }
            }
            return _cachePath;
        }
    }


    /// <summary>
    /// The steps run in this order: default LANG from the system language, then the file's lines,
    /// then four keys that are always set at the end. Calling it again adds no new dictionary
    /// values for keys already present, but the static fields do take the new values.
    /// </summary>
    public static void loadConfig()
    {
        string filepath = "/config.txt";

        SLog.info("config.txt path=" + filepath);

        //fill the default language,it depends on system language
        fillLanguage();
        // When FindResource returns null, only an error is logged. TimeZone, clientVersion and
        // bundleIdentifier are still set below.
        byte[] buffer = ResourceManager.FindResource(filepath);

        if (buffer != null)
        {
            //readLine returns a copy of the string, which creates a lot of extraneous allocation
            //so I'm doing an IndexOf and a substring because it avoids implicit copies

            string[] configLines = System.Text.Encoding.UTF8.GetString(buffer).Replace("\r\n", "\n").Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string line in configLines)
            {
                //Skip comments starting with "#" or blank lines
                if (line.StartsWith("#"))
                {
                    // Only lines that start with '#' are skipped here, since empty lines were
                    // already dropped by RemoveEmptyEntries. Lines are not trimmed, so "key = v"
                    // yields the key "key " and the value " v", and that key matches no case
                    // below.
                    continue;
                }
                
                // Each line has its own try, so a bad number (LogPriority, yunyingSDKType) is
                // logged and the remaining lines are still read.
                try
                {
                                    
                    int index = line.IndexOf('=');
                    // Requires a non-empty key. Lines with no '=' or starting with '=' are
                    // ignored, and the key ends at the first '=', e.g. "dispatch=a=b" gives key
                    // "dispatch" and value "a=b".
                    if (index > 0)
                    {
                        string key = line.Substring(0, index);
                        string value = line.Substring(index + 1, line.Length - index - 1);
                        // A duplicate key keeps its first value in config, but the switch runs on
                        // every occurrence, so the typed field ends up with the last value. The
                        // raw value is stored before parsing, so it stays even when int.Parse
                        // below throws.
                        if (config.ContainsKey(key) == false) config.Add(key, value);

                        //translate key=value into static properties in GameConfig with value
                        switch (key)
                        {
                            case "lang":
                                Language = value;
                                break;
                            case "dispatch":
                                dispatch = value;
                                break;
                            case "slogon":
                                slogon = value;
                                break;
                            case "DebugMode":
                                // Flags become true only for exactly "1"; "true" or "1 " both give
                                // false.
                                DebugMode = value.Equals("1");
                                break;
                            case "ProjName":
                                ProjName = value;
                                break;
                            case "LocalMode":
                                LocalMode = value.Equals("1");
                                break;
                            case "LogPriority":
                                // int.Parse throws on non-numeric text, and the catch below logs
                                // it for this line.
                                SLog.priority = int.Parse(value);
                                break;
                            case "ChannelCode":
                                ChannelCode = value;
                                break;
                            case "PlatformID":
                                PlatformID = value;
                                break;
                            case "sdk_umeng":
                                sdk_umeng = value.Equals("1");
                                break;
                            case "sdk_bugly":
                                sdk_bugly = value.Equals("1");
                                break;
                            case "sdk_wx":
                                sdk_wx = value.Equals("1");
                                break;
                            case "Accountlogin":
                                Accountlogin = value.Equals("1");
                                break;
                            case "Weixinlogin":
                                Weixinlogin = value.Equals("1");
                                break;
                            case "isMiniGame":
                                isMiniGame = value.Equals("1");
                                break;
                            case "ChannelNumber":
                                channelNumber = value;
                                break;
                            case "ProductName":
                                productName = value;
                                break;
                            case "CanInputChannel":
                                canInputChannel = value.Equals("0");
                                break;
                            case "isUseXiGuSDK":
                                isUseXiGuSDK = value.Equals("1");
                                break;
                            case "juliangSdk_appid":
                                juliangSdk_appid = value;
                                break;
                            case "yunyingSDKType":
                                yunyingSDKType = int.Parse(value.Trim());
                                break;
                        }

                    }
                }
                catch (Exception er)
                {
                    UnityEngine.Debug.LogErrorFormat("错误...Message=={0}\n...StackTrace=={1}", er.Message, er.StackTrace);
                }
            }
            SLog.info("load config.txt ok.");
            // cachePath was set (to read config.txt) before DebugMode was known
            if (DebugMode)
            {
                // Clearing the cache makes the next cachePath read redo its platform checks with
                // DebugMode now known.
                _cachePath = null;
            }

        }
        else
        {
            SLog.error("can not find config.txt");
        }
        // Hours drops the minutes of the offset, e.g. +5:30 gives "5" and -3:30 gives "-3".
        config["TimeZone"] = System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours.ToString();
        // These run whether or not config.txt was found, and they overwrite file entries with the
        // same keys.
        clientVersion = Application.version;
        config["clientVersion"] = Application.version;
        config["bundleIdentifier"] = Application.identifier;
    }

    public static bool isApplePlatform()
    {
        return (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer);
    }

    

    /// <summary>
    /// Percent-encodes every byte, letters included, e.g. "AB" becomes "%41%42". The bytes for
    /// non-ASCII characters depend on Encoding.Default.
    /// </summary>
    public static string encodeASCII(string str)
    {
        string result = "";
        byte[] buffer = Encoding.Default.GetBytes(str.ToString());
        int length = buffer.Length;
        for (int i = 0; i < length; i++)
        {
            result += "%";
            string hex = buffer[i].ToString("X2");
            // X2 on a byte always gives two characters, so this substring is the whole hex string.
            result += hex.Substring(hex.Length - 2, 2);
        }
        return result;
    }

    /********
	将Unicode字符串解码为UTF-8字符串
	********/
    public static string decodeASCII(string str)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        int len = str.Length;
        int i = 0;
        int posi = str.IndexOf("\\u", i);
        while (posi != -1)
        {
            string temp;
            // Stops when fewer than six characters remain from the escape onward, and the final
            // tail append then copies that short remainder as it is.
            if (posi >= len - 5)
            {
                break;
            }
            if (posi > i)
            {
                temp = str.Substring(i, posi - i);
                sb.Append(temp);
            }
            int ts = StrToInt(str.Substring(posi, 6));
            string tss = "";
            // Each escape becomes one UTF-16 unit, so a character outside the basic plane must
            // arrive as two escapes decoded separately.
            tss += (char)ts;
            sb.Append(tss);
            i = posi + 6;
            posi = str.IndexOf("\\u", i);
        }
        string tail = str.Substring(i, len - i);
        sb.Append(tail);
        return sb.ToString();
    }

    /********
	将"\u..."的字符串转化成int
	********/
    public static int StrToInt(string str)
    {
        int ret = 0;
        if (str != null)
        {
            bool hex = false;
            if (str.Length >= 2)
            {
                char[] str_g = str.ToCharArray();
                char chat1 = str_g[0];
                char chat2 = str_g[1];
                if (chat1 == '\\')
                {
                    if (chat2 == 'u' || chat2 == 'U')
                        hex = true;
                }
                if (chat1 == '0')
                {
                    if (chat2 == 'x' || chat2 == 'X')
                        hex = true;
                }
            }
            if (hex)
            {
                ret = parseInt(str.Substring(2), true);
            }
            else
            {
                ret = parseInt(str, false);
            }
        }
        return ret;
    }

    /// <summary>
    /// Never throws on bad text. It reads as far as the digits go and returns what it has parsed so
    /// far.
    /// </summary>
    public static int parseInt(string str, bool hex)
    {
        char[] str_g = str.ToCharArray();
        int ret = 0;
        ushort digit;
        if (!hex)
        {
            int i = 0;
            bool negative_flag = false;
            if (str_g.Length > 0 && str_g[0] == '-')
            {
                negative_flag = true;
                i++;
            }
            // Stops at the first non-digit: "12ab" gives 12, "-" and "" give 0. Values past int
            // range wrap silently in the default unchecked context.
            for (; i < str.Length; i++)
            {
                digit = str_g[i];
                if (digit < 48 || digit > 57)
                {
                    break;
                }
                ret *= 10;
                ret += (digit - 48);
            }
            if (negative_flag)
            {
                ret = -ret;
            }
        }
        else
        {
            // Each hex digit shifts in four bits, e.g. "1F" gives 31. Beyond eight digits the high
            // bits are shifted out, and no sign is read.
            for (int i = 0; i < str_g.Length; i++)
            {
                digit = str_g[i];
                if (digit >= 48 && digit <= 57)
                {
                    ret <<= 4;
                    ret |= digit - 48;
                }
                else if (digit >= 97 && digit <= 102)
                {
                    ret <<= 4;
                    ret |= digit - 97 + 10;
                }
                else if (digit >= 65 && digit <= 70)
                {
                    ret <<= 4;
                    ret |= digit - 65 + 10;
                }
                else
                {
                    break;
                }
            }
        }
        return ret;
    }

    public static string getPhoneModel()
    {
        return SystemInfo.deviceModel;
    }

    public static string getRawModel()
    {
        // Gives, for example, "Android/" followed by SystemInfo.deviceModel.
        return Platform + "/" + getPhoneModel();
    }

    public static string getChannelCode()
    {
        return ChannelCode;
    }

    public static string getRawVersion()
    {
        // Joins version, channel code and an IPv4 address with dashes. IPManager.GetIP keeps the
        // last IPv4 address it finds across all interfaces and returns "" when there is none, so
        // the result can end in "-".
        return clientVersion + "-" + getChannelCode() + "-" + IPManager.GetIP(ADDRESSFAM.IPv4);
    }

    /// <summary>
    /// Always writes config["LANG"] and leaves the Language field alone. Chinese and
    /// ChineseSimplified both map to zh_CN, and any unlisted language maps to en_US.
    /// </summary>
    private static void fillLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Afrikaans:
                config["LANG"] = "af_ZA";
                break;
            case SystemLanguage.Arabic:
                config["LANG"] = "ar_SA";
                break;
            case SystemLanguage.Basque:
                config["LANG"] = "eu_ES";
                break;
            case SystemLanguage.Belarusian:
                config["LANG"] = "be_BY";
                break;
            case SystemLanguage.Bulgarian:
                config["LANG"] = "bg_BG";
                break;
            case SystemLanguage.Catalan:
                config["LANG"] = "ca_ES";
                break;
            case SystemLanguage.Chinese:
                config["LANG"] = "zh_CN";
                break;
            case SystemLanguage.Czech:
                config["LANG"] = "cs_CZ";
                break;
            case SystemLanguage.Danish:
                config["LANG"] = "da_DK";
                break;
            case SystemLanguage.Dutch:
                config["LANG"] = "nl_NL";
                break;
            case SystemLanguage.English:
                config["LANG"] = "en_US";
                break;
            case SystemLanguage.Estonian:
                config["LANG"] = "et_EE";
                break;
            case SystemLanguage.Faroese:
                config["LANG"] = "fo_FO";
                break;
            case SystemLanguage.Finnish:
                config["LANG"] = "fi_FI";
                break;
            case SystemLanguage.French:
                config["LANG"] = "fr_FR";
                break;
            case SystemLanguage.German:
                config["LANG"] = "de_DE";
                break;
            case SystemLanguage.Greek:
                config["LANG"] = "el_GR";
                break;
            case SystemLanguage.Hebrew:
                config["LANG"] = "he_IL";
                break;
            case SystemLanguage.Hungarian:
                config["LANG"] = "hu_HU";
                break;
            case SystemLanguage.Icelandic:
                config["LANG"] = "is_IS";
                break;
            case SystemLanguage.Indonesian:
                config["LANG"] = "id_ID";
                break;
            case SystemLanguage.Italian:
                config["LANG"] = "it_IT";
                break;
            case SystemLanguage.Japanese:
                config["LANG"] = "ja_JP";
                break;
            case SystemLanguage.Korean:
                config["LANG"] = "ko_KR";
                break;
            case SystemLanguage.Latvian:
                config["LANG"] = "lv_LV";
                break;
            case SystemLanguage.Lithuanian:
                config["LANG"] = "lt_LT";
                break;
            case SystemLanguage.Norwegian:
                config["LANG"] = "no_NO";
                break;
            case SystemLanguage.Polish:
                config["LANG"] = "pl_PL";
                break;
            case SystemLanguage.Portuguese:
                config["LANG"] = "pt_PT";
                break;
            case SystemLanguage.Romanian:
                config["LANG"] = "ro_RO";
                break;
            case SystemLanguage.Russian:
                config["LANG"] = "ru_RU";
                break;
            case SystemLanguage.SerboCroatian:
                config["LANG"] = "hr_HR";
                break;
            case SystemLanguage.Slovak:
                config["LANG"] = "sk_SK";
                break;
            case SystemLanguage.Slovenian:
                config["LANG"] = "sl_SI";
                break;
            case SystemLanguage.Spanish:
                config["LANG"] = "es_ES";
                break;
            case SystemLanguage.Swedish:
                config["LANG"] = "sv_SE";
                break;
            case SystemLanguage.Thai:
                config["LANG"] = "th_TH";
                break;
            case SystemLanguage.Turkish:
                config["LANG"] = "tr_TR";
                break;
            case SystemLanguage.Ukrainian:
                config["LANG"] = "uk_UA";
                break;
            case SystemLanguage.Vietnamese:
                config["LANG"] = "vi_VN";
                break;
            case SystemLanguage.ChineseSimplified:
                config["LANG"] = "zh_CN";
                break;
            case SystemLanguage.ChineseTraditional:
                config["LANG"] = "zh_TW";
                break;
            default:
                config["LANG"] = "en_US";
                break;
        }

    }

    public static string translate(string source)
    {
        // An unknown source string is returned unchanged.
        if (translationTable.ContainsKey(source))
        {
            return translationTable[source];
        }
        return source;
    }

    // 取出说明内容
    public static string getScriptText(string key)
    {
        // Unlike getConfig, a missing key throws KeyNotFoundException here.
        return scriptTexts[key];
    }

    // 设置说明内容
    public static void setScriptText(string key, string value)
    {
        scriptTexts[key] = value;
    }
}
