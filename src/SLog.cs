using UnityEngine;
using System;
using UnityEngine.Networking;
using System.Collections;
using System.Text;
#if !LoginScene
#endif

//更方便的代替unity debug工具类
public class SLog
{

    public static int priority = PRI_DEBUG;

    public const int PRI_DEBUG = 0;
    public const int PRI_WARN = 1;
    public const int PRI_INFO = 2;
    public const int PRI_ERROR = 3;
    private static string[] TAG = {
		" DEBUG ",
		" WARN ",
		" INFO ",
		" ERROR "
	};

    private static string lastLog;

    public static void debug(System.Object log)
    {
        internalLog(PRI_DEBUG, log.ToString());
    }

    public static void debug(System.Object log, Color c)
    {
        internalLog(PRI_DEBUG, log.ToString(), c);
    }


    public static void warn(System.Object log)
    {
        internalLog(PRI_WARN, log.ToString(), Color.yellow);
    }

    public static void warn(System.Object log, Color c)
    {
        internalLog(PRI_WARN, log.ToString(), c);
    }

    public static void info(System.Object log)
    {
        internalLog(PRI_INFO, log.ToString());
    }

    public static void info(System.Object log, Color c)
    {
        internalLog(PRI_INFO, log.ToString(), c);
    }

    public static void error(System.Object log)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(TAG[PRI_ERROR]);
        sb.Append(log.ToString());
        Debug.LogError(sb.ToString());
    }

    public delegate void HttpCallback(string errMsg);

    public static void sendClientLog(string log, HttpCallback callback = null)
    {
        if (GameConfig.catrack == null)
        {
            return;
        }
        ulong uid = (ulong)GameConfig.userId;
        StringBuilder url = new StringBuilder();
        url.Append(GameConfig.catrack);
        url.Append("?version=");
        url.Append(UnityWebRequest.EscapeURL(GameConfig.getRawVersion()));
        url.Append("&model=");
        url.Append(UnityWebRequest.EscapeURL(GameConfig.getRawModel()));
        url.Append("&channel=");
        url.Append(GameConfig.ChannelCode);
        url.Append("&gameVersion=");
        url.Append(GameConfig.gameVersion);
        url.Append("&log=");
        url.Append(UnityWebRequest.EscapeURL(log.ToString(), System.Text.Encoding.UTF8));
        string msg = url.ToString();
        if (lastLog != null && lastLog.Equals(msg))
        {
            return;
        }
        if (GameMain.instance != null)
        {
            GameMain.instance.StartCoroutine(httpGet(msg, callback));
        }
    }

    public static IEnumerator httpGet(string url, HttpCallback callback)
    {
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            yield return www.SendWebRequest();
            if (www.isHttpError || www.isNetworkError)
            {
                warn("http:get error " + url + "," + www.error);
                if(callback!= null)
                    callback(www.error);
                yield break;
            }
            if (!www.isDone)
            {
                warn("http:get error2 " + url + "," + www.error);
                if (callback != null)
                    callback(www.error);
                yield break;
            }
            lastLog = url;
            info("http:get ok " + url);
            if (callback != null)
                callback(null);
        }
    }

    public static IEnumerator httpPost(string url, string postData)
    {
        using (UnityWebRequest www = UnityWebRequest.Post(url, postData))
        {
            yield return www.SendWebRequest();
            if (www.isNetworkError)
            {
                yield break;
            }

            //返回结果判定

            if (!www.isDone)
            {
                yield break;
            }
            Debug.Log("GET请求成功");
        }
    }

    private static void internalLog(int priority, String log)
    {
        if (priority >= SLog.priority)
        {
            StringBuilder sb = new StringBuilder();
            string time = (Time.realtimeSinceStartup + "");
            sb.Append(time);
            sb.Append(TAG[priority]);
            sb.Append(" ");
            sb.Append(log);
            Debug.Log(sb.ToString());
        }
    }

    private static void internalLog(int priority, String log, Color c)
    {
        if (priority >= SLog.priority)
        {
            StringBuilder sb = new StringBuilder();
            string time = (Time.realtimeSinceStartup + "");
            sb.Append(time);
            sb.Append(TAG[priority]);
            sb.Append(" ");
            sb.Append(log);
            Debug.Log(logColor(sb.ToString(), c));
        }
    }

    private static String logColor(String log, Color c)
    {
        string colorString = ColorUtility.ToHtmlStringRGB(c);
        StringBuilder ff = new StringBuilder();
        ff.Append("<color=#");
        ff.Append(colorString);
        ff.Append(">{0}</color>");
        return string.Format(ff.ToString(), log);
    }


}
