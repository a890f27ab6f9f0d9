/*
 * Stores long, double and string settings per player in text files under
 * root/game/C_PlayerPrefs/playerId.txt, through a static API shaped like PlayerPrefs. Every getter
 * and setter first calls S_Init, which loads the current player's file into dataDic on first use.
 * After that, reads and writes touch only memory until Save writes every loaded player's file and
 * records an id in defaultPlayerId.txt. Creating the singleton subscribes Save to the monitor's
 * pause event, so data is written when the app pauses or loses focus. C_M4Data holds one player's
 * three tables and converts them to and from the delimited file text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace GallaVan
{
    public class C_PlayerPrefs
    {

        /*
        私有数据
    */
        static C_PlayerPrefs _instance = null;
        /// <summary>
        /// Built on the first S_Init call through GetInstance. Save, S_ReadData and o_GetDataPath
        /// do not go through GetInstance, so the automatic save on pause starts with the first read
        /// or write.
        /// </summary>
        private C_PlayerPrefs()
        {
            Debug.Log("C_PlayerPrefs____注册保存事件____");
            C_MonoMonitor.GetInstance().d_OnApplicationPauseEvent +=
                (isPause) =>
                {
                    if (isPause)
                    {
                        Save();
                    }
                };
        }

        static C_PlayerPrefs GetInstance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new C_PlayerPrefs();
                }
                return _instance;
            }
        }

        /// <summary>
        /// When set through S_SetDataPathRoot, this replaces Application.persistentDataPath as the
        /// root of player files.
        /// </summary>
        static string _dataPathRoot = null;
        /// <summary>
        /// 路径
        /// </summary>
        static string path;

        /// <summary>
        /// 数据是否就绪
        /// </summary>
        static bool pathIsUpdate = true;

        /// <summary>
        /// 当前的数据
        /// </summary>
        static C_M4Data _currentData;

        /// <summary>
        /// 当前游戏的数据库数据
        /// </summary>
        static Dictionary<string, C_M4Data> dataDic = new Dictionary<string, C_M4Data>();


        /// <summary>
        /// 当前游戏的名称
        /// </summary>
        static string currentGameName = "G01";

        /// <summary>
        /// 玩家ID
        /// </summary>
        static string currentPlayerId = "1000";

        /// <summary>
        /// 该设备首次存储数据
        /// </summary>
        public static bool isNewDevice = false;

        /*
       公共数据
       */
        /// <summary>
        /// 清空该数据文件的所有数据，会造成报错
        /// </summary>
        public static void DeleteAll()
        {
            // Clears only the current player's tables, then Save writes the now empty file.
            GetInstance.S_Init();

            dataDic[currentPlayerId].longDic.Clear();
            dataDic[currentPlayerId].doubleDic.Clear();
            dataDic[currentPlayerId].stringDic.Clear();
            Save();
        }

        /// <summary>
        /// 移除指定键值对
        /// </summary>
        /// <param name="key"></param>
        public static void DeleteKey(string key)
        {
            // A key can live in more than one table, so every table is checked and cleared.
            GetInstance.S_Init();
            if (dataDic[currentPlayerId].longDic.ContainsKey(key))
            {
                dataDic[currentPlayerId].longDic.Remove(key);
            }
            if (dataDic[currentPlayerId].doubleDic.ContainsKey(key))
            {
                dataDic[currentPlayerId].doubleDic.Remove(key);
            }
            if (dataDic[currentPlayerId].stringDic.ContainsKey(key))
            {
                dataDic[currentPlayerId].stringDic.Remove(key);
            }
            Save();
        }
        /// <summary>
        /// 读取Float数据
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static double GetDouble(string key)
        {
            return GetDouble(key, 0);
        }
        /// <summary>
        /// 读取Float数据
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static double GetDouble(string key, double defaultValue)
        {
            GetInstance.S_Init();
            // The default is returned without being stored, so HasKey stays false afterwards.
            if (dataDic[currentPlayerId].doubleDic.ContainsKey(key))
            {
                return dataDic[currentPlayerId].doubleDic[key];
            }
            return defaultValue;
        }

        /// <summary>
        /// 读取Long数据
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static long GetLong(string key)
        {
            return GetLong(key, 0);
        }
        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static long GetLong(string key, long defaultValue)
        {
            GetInstance.S_Init();
            if (dataDic[currentPlayerId].longDic.ContainsKey(key))
            {
                return dataDic[currentPlayerId].longDic[key];
            }
            return defaultValue;
        }


        /// <summary>
        /// 读取String数据
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetString(string key)
        {
            return GetString(key, "");
        }
        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static string GetString(string key, string defaultValue)
        {
            GetInstance.S_Init();
            if (dataDic[currentPlayerId].stringDic.ContainsKey(key))
            {
                return dataDic[currentPlayerId].stringDic[key];
            }
            return defaultValue;
        }

        /// <summary>
        /// 是否存在对应的Key值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool HasKey(string key)
        {
            GetInstance.S_Init();
            // Counts matches across the three tables; any match means true, whatever the type.
            byte result = 0;
            if (dataDic[currentPlayerId].longDic.ContainsKey(key))
            {
                result++;
            }
            if (dataDic[currentPlayerId].doubleDic.ContainsKey(key))
            {
                result++;
            }
            if (dataDic[currentPlayerId].stringDic.ContainsKey(key))
            {
                result++;
            }

            if (result != 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 存储小数数据
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void SetDouble(string key, double value)
        {
            GetInstance.S_Init();
            // This changes memory only. The value reaches disk at the next Save, which runs on
            // pause or focus loss, from DeleteKey or DeleteAll, or when called directly.
            dataDic[currentPlayerId].doubleDic[key] = value;
        }

        public static void SetLong(string key, long value)
        {
            GetInstance.S_Init();
            dataDic[currentPlayerId].longDic[key] = value;
        }

        public static void SetString(string key, string value)
        {
            GetInstance.S_Init();
            dataDic[currentPlayerId].stringDic[key] = value;
        }

        void S_Init()
        {
            // Loads at most once per player id, because S_ReadData adds the entry to dataDic and
            // later calls skip the file.
            if (!dataDic.ContainsKey(currentPlayerId))
            {
                _currentData = S_ReadData();
            }
        }

        /// <summary>
        /// 把数据保存起来
        /// </summary>
        public static void Save()
        {
            // Writes one file per loaded player. The loop sets currentPlayerId to each key in turn
            // and marks the path stale, so o_GetDataPath builds that player's file name.
            var enu = dataDic.GetEnumerator();
            while (enu.MoveNext())
            {
                currentPlayerId = enu.Current.Key;
                pathIsUpdate = true;
                string path = o_GetDataPath;
                string value = enu.Current.Value.S_GetDataString();
                Debug.Log("C_PlayerPrefs保存路径___" + path);
                Debug.Log("C_PlayerPrefs数据___" + value);
                // WriteAllText replaces the whole file with the serialized tables.
                File.WriteAllText(path, value);
            }
            // After the loop, currentPlayerId stays at the last key enumerated, and that id is
            // written as the default. With no loaded players, the current id is written unchanged.
            S_SetDefaultPlayerId(currentPlayerId);
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        public static C_M4Data S_ReadData()
        {
            // The path reflects the current root, game and player id once a change to any of them
            // has set pathIsUpdate.
            string path = o_GetDataPath;
            if (File.Exists(path))
            {
                {
                    string value = File.ReadAllText(path);
                    Debug.Log("C_PlayerPrefs读取数据___" + value);
                    // An existing entry is reused and the file's entries are merged into it: keys
                    // in the file overwrite, and keys only in memory stay.
                    if (dataDic.ContainsKey(currentPlayerId))
                    {
                        _currentData = dataDic[currentPlayerId];
                    }
                    else
                    {
                        _currentData = new C_M4Data();
                        dataDic[currentPlayerId] = _currentData;
                    }
                    _currentData.S_Read(value);
                }
            }
            else
            {
                // When the file is missing, the player starts with empty tables, which Save later
                // writes to disk.
                _currentData = new C_M4Data();
                dataDic[currentPlayerId] = _currentData;
            }
            return _currentData;
        }

        /// <summary>
        /// 获取路径
        /// </summary>
        /// <returns></returns>
        public static string o_GetDataPath
        {
            get
            {
                // The path is rebuilt only after something sets pathIsUpdate; otherwise the cached
                // value is returned.
                if (pathIsUpdate)
                {
                    pathIsUpdate = false;
                    if (string.IsNullOrEmpty(_dataPathRoot))
                    {
                        _dataPathRoot = Application.persistentDataPath;
                    }

                    // Example: root "/data", game "G01" and player "1000" give
                    // "/data/G01/C_PlayerPrefs/1000.txt".
                    path = string.Format("{0}/{1}/C_PlayerPrefs/{2}.txt", _dataPathRoot, currentGameName, currentPlayerId);

                    string dir = Path.GetDirectoryName(path);
                    if (!Directory.Exists(dir)) //如果不存在就创建file文件夹
                    {
                        Directory.CreateDirectory(dir);
                        // A missing folder is taken to mean no data has been stored on this
                        // device.
                        isNewDevice = true;
                    }
                    Debug.LogFormat("当前设备____isNewDevice={0}____{1}", isNewDevice, path);
                }
                return path;
            }
        }

        /// <summary>
        /// 设置父目录
        /// </summary>
        /// <param name="dataPathRoot"></param>
        public static void S_SetDataPathRoot(string dataPathRoot)
        {
            _dataPathRoot = dataPathRoot;
            pathIsUpdate = true;
            // Reading the property right away rebuilds the path and creates its folder under the
            // new root.
            string tool_update = o_GetDataPath;
        }

        /// <summary>
        /// 当前的数据
        /// </summary>
        public static C_M4Data currentData
        {
            get
            {
                if (dataDic.ContainsKey(currentPlayerId))
                {
                    _currentData = dataDic[currentPlayerId];

                    // An entry with all three tables empty is read again from disk, which merges
                    // in any saved values.
                    if (_currentData.longDic.Count == 0 && _currentData.doubleDic.Count == 0 && _currentData.stringDic.Count == 0)
                    {
                        _currentData = S_ReadData();
                    }

                }
                else
                {
                    // S_ReadData has already stored the entry and set _currentData, which is what
                    // gets returned.
                    dataDic[currentPlayerId] = S_ReadData();
                }

                return _currentData;
            }
        }

        /// <summary>
        /// 设置游戏名称
        /// </summary>
        /// <param name="gameName"></param>
        public static void S_SetGameName(string gameName)
        {
            // The current player's data is loaded before the name changes. dataDic is keyed by
            // player id alone, so entries already loaded are written under the new game name at
            // the next Save.
            GetInstance.S_Init();
            if (currentGameName != gameName)
            {
                currentGameName = gameName;
                Debug.LogFormat("C_PlayerPrefs___切换游戏名称___________{0}___", gameName);
                pathIsUpdate = true;
            }
        }/// <summary>
         /// 设置玩家Id
         /// </summary>
         /// <param name="playerId"></param>
        public static void S_SetPlayerId(string playerId)
        {
            // The old player's data is loaded first and stays in dataDic. The new player's file is
            // read on the next access, and Save writes both.
            GetInstance.S_Init();
            if (currentPlayerId != playerId)
            {
                currentPlayerId = playerId;
                Debug.LogFormat("C_PlayerPrefs___切换玩家Id___________{0}___", playerId);
                pathIsUpdate = true;
            }
        }

        public static void S_SetDefaultPlayerId(string playerId)
        {
            // This file always goes under Application.persistentDataPath, whatever root
            // S_SetDataPathRoot set.
            string defaultIdPath = string.Format("{0}/{1}/C_PlayerPrefs/defaultPlayerId.txt", Application.persistentDataPath, currentGameName);
            string dir = Path.GetDirectoryName(defaultIdPath);
            if (!Directory.Exists(dir)) //如果不存在就创建file文件夹
            {
                Directory.CreateDirectory(dir);
                isNewDevice = true;
            }
            File.WriteAllText(defaultIdPath, playerId ?? "");
        }

        public static uint S_GetDefaultPlayerId()
        {
            string defaultIdPath = string.Format("{0}/{1}/C_PlayerPrefs/defaultPlayerId.txt", Application.persistentDataPath, currentGameName);
            if (File.Exists(defaultIdPath))
            {
                string IdStr = File.ReadAllText(defaultIdPath);

                try
                {
                    // An empty, non-numeric, negative or too-large id yields 0, as does a missing
                    // file.
                    return uint.Parse(IdStr);
                }
                catch
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }
           
        }
    }

    /// <summary>
    /// Long、Double、String
    /// </summary>
    public class C_M4Data
    {
        /// <summary>
        /// One player's three tables; the same key may appear in more than one.
        /// </summary>
        public Dictionary<string, long> longDic = new Dictionary<string, long>();
        public Dictionary<string, double> doubleDic = new Dictionary<string, double>();
        public Dictionary<string, string> stringDic = new Dictionary<string, string>();


        /// <summary>
        /// File layout: the long, double and string groups in that order, joined by sSplitGroup.
        /// Each entry is key, sSplitKey2Value, value, then sSplitField. Example: longDic {"coin":
        /// 5} gives "coin )#=&gt;( 5 )#&amp;--#" followed by a line break.
        /// </summary>
        public const string sSplitKey2Value = " )#=>( ";
        public const string sSplitField = " )#&--#";
        public const string sSplitGroup = "@#*-+@";

        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="ss"></param>
        public void S_Read(string ss)
        {
            // Line breaks are dropped before splitting. They only separate the numeric entries,
            // but string values also lose any line breaks they contained when reloaded.
            ss = ss.Replace("\r", "");
            ss = ss.Replace("\n", "");

            string[] dataTypeSplit = ss.Split(new string[] { sSplitGroup }, StringSplitOptions.None);
            for (int typeIndex = 0; typeIndex < dataTypeSplit.Length; typeIndex++)
            {
                string[] dataKeyValue = dataTypeSplit[typeIndex].Split(new string[] { C_M4Data.sSplitField }, StringSplitOptions.None);
                // Groups past the third are ignored. A file with fewer groups leaves the missing
                // tables as they were, since reading merges and never clears.
                switch (typeIndex)
                {
                    case 0:
                        S_ReadLongData(dataKeyValue);
                        break;
                    case 1:
                        S_ReadDoubleData(dataKeyValue);
                        break;
                    case 2:
                        S_ReadStringData(dataKeyValue);
                        break;
                }
            }
        }
        /// <summary>
        /// 读取long数据
        /// </summary>
        /// <param name="datas"></param>
        void S_ReadLongData(string[] datas)
        {
            for (int i = 0; i < datas.Length; i++)
            {
                string[] keyValue = datas[i].Split(new string[] { C_M4Data.sSplitKey2Value }, StringSplitOptions.None);
                // The empty piece after the last sSplitField fails this count and is skipped. So
                // is any entry whose key or value contains a separator.
                if (keyValue.Length == 2)
                {
                    try
                    {
                        // Unparsable numbers are skipped silently, leaving any existing value for
                        // that key.
                        long result = long.Parse(keyValue[1]);
                        longDic[keyValue[0]] = result;
                    }
                    catch
                    { }
                }
            }
        }
        /// <summary>
        /// 读取Double数据
        /// </summary>
        /// <param name="datas"></param>
        void S_ReadDoubleData(string[] datas)
        {
            for (int i = 0; i < datas.Length; i++)
            {
                string[] keyValue = datas[i].Split(new string[] { C_M4Data.sSplitKey2Value }, StringSplitOptions.None);
                if (keyValue.Length == 2)
                {
                    try
                    {
                        // Formatting on write and parsing here both use the current culture.
                        double result = double.Parse(keyValue[1]);
                        doubleDic[keyValue[0]] = result;
                    }
                    catch
                    {

                    }
                }
            }
        }
        /// <summary>
        /// 读取String数据
        /// </summary>
        /// <param name="datas"></param>
        void S_ReadStringData(string[] datas)
        {
            for (int i = 0; i < datas.Length; i++)
            {
                string[] keyValue = datas[i].Split(new string[] { C_M4Data.sSplitKey2Value }, StringSplitOptions.None);
                if (keyValue.Length == 2)
                {
                    stringDic[keyValue[0]] = keyValue[1];
                }
            }
        }

        public string S_GetDataString()
        {
            // All three groups are always written, even empty ones, so group positions stay fixed
            // for S_Read.
            return string.Format("{0}{1}{2}{3}{4}", S_GetLongString(), sSplitGroup, S_GetDoubleString(), sSplitGroup, S_GetStringString());
        }

        string S_GetLongString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in longDic)
            {
                sb.AppendFormat("{0}{1}{2}{3}\r\n", item.Key, sSplitKey2Value, item.Value, sSplitField);
            }
            return sb.ToString();
        }

        string S_GetDoubleString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in doubleDic)
            {
                sb.AppendFormat("{0}{1}{2}{3}\r\n", item.Key, sSplitKey2Value, item.Value, sSplitField);
            }
            return sb.ToString();
        }

        string S_GetStringString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in stringDic)
            {
                // Unlike the numeric groups, string entries get no line break after them.
                sb.AppendFormat("{0}{1}{2}{3}", item.Key, sSplitKey2Value, item.Value, sSplitField);
            }
            return sb.ToString();
        }
    }
}
