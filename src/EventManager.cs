/*
 * Keeps an int-keyed table of callback lists so that code can broadcast events without references
 * between senders and listeners. FileManager records which guide steps a user has finished and
 * rewrites them to a binary cache file each time a new step arrives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class EventManager {
	/// <summary>
	/// A key is present only while its list has at least one handler.
	/// </summary>
	private static  Dictionary<int , List<Callback>> eventTable = new Dictionary<int, List<Callback>>(); 

    /// <summary>
    /// Adding the same handler twice makes it run twice for each event.
    /// </summary>
    public static void RegistListener(int eventCode, Callback handler)
    {
	    if(eventTable.ContainsKey(eventCode))
        {
            eventTable[eventCode].Add(handler);
        } 
        else 
        {
            List<Callback> a = new List<Callback>();
            a.Add(handler);
            eventTable.Add(eventCode, a);
        }
    }

	public static void UnRegistListener(int eventCode, Callback handler)
	{
        List<Callback> a;
        if (eventTable.TryGetValue(eventCode, out a))
        {
            if (a.Contains(handler)) { a.Remove(handler); }

            // Removes the key once its list is empty, which keeps the invariant that every stored
            // list is non-empty.
            if (a.Count == 0) { eventTable.Remove(eventCode); }
        }
    }

    public static void ClearEvent(int eventCode)
    {
        eventTable.Remove(eventCode);
    }

    /// <summary>
    /// Looks up the code; with no listeners it does nothing. A single listener is invoked directly,
    /// without copying its list or catching exceptions.
    /// </summary>
    public static void SendEvent(int eventCode,params object[] args)
    {
        List<Callback> a;
        eventTable.TryGetValue(eventCode, out a);

        if (a!=null) {
			if (a.Count==1) {
                a[0].Invoke(args);
            } else if(a.Count>1){
                //防止事件回调过程中对ALLEntity的操作带来的影响
                List<Callback> b = new List<Callback>();
                // Calls go through a copy, so handlers can register or unregister during dispatch
                // without disturbing the loop; each exception is logged, and the remaining
                // handlers still run.
                b.AddRange(a);
                foreach(Callback c in b){
					try{
				        c.Invoke(args);
					}
					catch(System.Exception ex){
						SLog.error("EventCode="+eventCode+"\n"+ex.ToString());
					}
				}
			}
		}
	}

    public static void SendEvent(int eventCode)
    {
        // Passes null as the whole args array, so handlers receive null rather than an empty
        // array.
        SendEvent(eventCode , null);
    }

    /// <summary>
    /// 暂为测试性能用
    /// </summary>
    /// <returns></returns>
    static string S_GetEventTableToString()
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<int, List<Callback>> kvp in eventTable)
        {
            for (int i = 0; i < kvp.Value.Count; i++)
            {
                sb.AppendFormat("{0}={1}__", kvp.Key, kvp.Value[i].Method.Name);
            }
        }

        return sb.ToString();
    }
}


public class FileManager : MonoBehaviour {
    public delegate void OnFinishUserActionCallback(int step);
    public const string ACTION_CATCH_NAME = "/userAction.cache";
    public const int USER_ACTION_DATA_STEP1 = 1;
    public const int USER_ACTION_DATA_STEP2 = 2;
    public const int USER_ACTION_DATA_STEP3 = 3;
    public static List<int> userActionDataArr = new List<int>();
    /// <summary>
    /// Build-time default path; finishUserActionCallback replaces guideConfig with the cache-folder
    /// path before writing.
    /// </summary>
    public static string guidePath = Application.dataPath + "/Art/Resources/guide";
    public static string guideConfig = guidePath + "/userAction.cache";
    public static bool fileExists(string fileName)
    {
        return File.Exists(fileName);
    }

    public static FileStream createFileStream(string fileName)
    {
        // Opens an existing file only; FileMode.Open throws if the file is missing.
        return new FileStream(fileName, FileMode.Open);
    }

    public static MyBinaryReader createBinaryReader(FileStream fileStream)
    {
        return new MyBinaryReader(fileStream);
    }

    public static MyBinaryWriter createBinaryWriter(FileStream fileStream)
    {
        return new MyBinaryWriter(fileStream);
    }

    public static void closeFileStream(FileStream fileStream)
    {
        if(fileStream != null)
        {
            fileStream.Close();
        }
    }

    /// <summary>
    /// Ignores a step that is already recorded. Otherwise it appends the step and rewrites the
    /// whole file as a count followed by each step. With steps 1 and 2 stored, step 3 produces the
    /// ints 3, 1, 2, 3.
    /// </summary>
    public static void finishUserActionCallback(int step)
    {
        for (int i = 0; i < userActionDataArr.Count; i++)
        {
            if (step == userActionDataArr[i])
            {
                return;
            }
        }
        userActionDataArr.Add(step);

        guideConfig = GameConfig.cachePath + ACTION_CATCH_NAME;
        if (File.Exists(guideConfig))
        {
            // Deleting first is required because FileMode.CreateNew throws when the file already
            // exists.
            File.Delete(guideConfig);
        }

        FileStream fileStream = new FileStream(guideConfig, FileMode.CreateNew);
        MyBinaryWriter my = new MyBinaryWriter(fileStream);
        my.WriteInt(userActionDataArr.Count);
        for (int i = 0; i < userActionDataArr.Count; i++) {
            my.WriteInt(userActionDataArr[i]);
        }
        my.Close();
        fileStream.Close();
    }
}
