/*
 * Parses a delimited text format into per-unit string tables and looks up one string by unit and
 * field, with the language id kept in a static field. S_LcadData(int, string) strips line breaks,
 * splits the text into groups, fields and key-value pairs, and keys each group by its unitName
 * field. It then hands the finished table to the subclass through S_LcadLanguageData. FindLanguage
 * later reads whatever table the subclass returns from GetDataDicDic. The language id is detected
 * from the device once and cached, unless it is set explicitly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UI00;


namespace UI00
{
    /// <summary>
    /// 将文本、方法、名字给切分出来
    /// 问题.. 三种方法竖列/三种文本横列
    /// 
    /// 标签 对象 子级 竖列 横列
    /// text method mono V H
    /// </summary>
    public abstract class C_LanguageBase
    {
        /// <summary>
        /// Supplies the directory that the parameterless and int-only S_LcadData overloads pass on.
        /// </summary>
        protected abstract string GetLanguageDataPath();

        /// <summary>
        /// Returns the table FindLanguage reads: the outer key is a unit name and the inner key is
        /// a field name. A null result makes every lookup return "null".
        /// </summary>
        protected abstract Dictionary<string, Dictionary<string, string>> GetDataDicDic();

        #region 语言文本编辑工具和读取文本
        /// <summary>
        /// These are three nested separators of the format read by S_LcadData(int, string). Groups
        /// are split by sSplitGroup, the fields of a group by sSplitField, and each field into key
        /// and value by sSplitKey2Value.
        /// </summary>
        public const string sSplitKey2Value = " )#=>( ";

        public const string sSplitField = " )#&--#";

        public const string sSplitGroup = "@#*-+@";


        /// <summary>
        /// 手动加载.
        /// 载入语言文本到缓存中
        /// </summary>
        // ---加载数据:： 外部调用1手动加载
        public void S_LcadData()
        {
            string pathDir = GetLanguageDataPath();
            // Reads the language through S_GetSystemLanguageType, which detects the device
            // language on first use and caches it in the static field.
            LanguageType = (int)S_GetSystemLanguageType;
            //生成时的数据
            S_LcadData(pathDir, LanguageType);
        }

        /// <summary>
        /// The parameter shadows the static LanguageType, so the given value is passed through
        /// without changing the cached language.
        /// </summary>
        public void S_LcadData(int LanguageType)
        {
            string pathDir = GetLanguageDataPath();
            //生成时的数据
            S_LcadData(pathDir, LanguageType);
        }

        public void S_LcadData(string pathDir)
        {
            LanguageType = (int)S_GetSystemLanguageType;
            //生成时的数据
            S_LcadData(pathDir, LanguageType);
        }


        /// <summary>
        /// 生成时的数据
        /// </summary>
        /// <param name="pathDir"></param>
        /// <returns></returns>
        // ---加载数据:：内部调用1
        public void S_LcadData(string pathDir, int LanguageType)
        {
        }

        /// <summary>
        /// 加载数据:::: 自己new出来书写的文本
        /// </summary>
        /// <param name="LanguageType"></param>
        /// <param name="data"></param>
        public void S_LcadData(int LanguageType, string data)
        {

            // Line breaks are removed before splitting, so they never reach keys or values, and a
            // value written over several lines is joined into one.
            data = data.Replace("\r", ""); //这里删了换行符
            data = data.Replace("\n", ""); //这里删了换行符

            string[] strTree = data.Split(new string[] { sSplitGroup }, StringSplitOptions.None);

            Dictionary<string, Dictionary<string, string>> dataDic = new Dictionary<string, Dictionary<string, string>>();
            for (int i = 0; i < strTree.Length; i++)
            {
                // Skips empty or one-character pieces, such as the empty piece left after a
                // trailing group separator.
                if (strTree[i].Length < 2)
                {
                    continue;
                }

                string[] strTree2 = strTree[i].Split(new string[] { sSplitField }, StringSplitOptions.None); ;
                Dictionary<string, string> childDic = new Dictionary<string, string>();
                for (int j = 0; j < strTree2.Length; j++)
                {
                    string[] strTree3 = strTree2[j].Split(new string[] { sSplitKey2Value }, StringSplitOptions.None); ;
                    // Fields without a key-value separator are ignored. Only the first two pieces
                    // are kept, and a repeated key keeps its last value.
                    if (strTree3.Length >= 2)
                    {
                        childDic[strTree3[0].Trim()] = strTree3[1].Trim();
                    }
                }
                // Each non-empty group must contain a field keyed by unitName, whose value becomes
                // the outer key. Example: "#unit*# )#=>( title )#&--#en )#=>( Hi" gives
                // {"#unit*#":"title","en":"Hi"}, stored under "title"; a later group with the same
                // unit replaces it.
                if (childDic.Count > 0)
                    dataDic[childDic[unitName]] = childDic;
            }
            // Hands the finished table to the subclass, which decides where it is kept.
            S_LcadLanguageData(LanguageType, dataDic);
        }


        // ---加载数据
        protected abstract void S_LcadLanguageData(int LanguageType, Dictionary<string, Dictionary<string, string>> dataDic);

        public abstract void S_SettingDefaultLanguage(Transform root);

        /// <summary>
        /// Only a call with exactly two tags looks anything up: tag[0] selects the unit and tag[1]
        /// the field. Every other case, including a missing key, returns the literal string "null".
        /// </summary>
        public string FindLanguage(params string[] tag)
        {
            if (tag.Length == 2)
            {
                Dictionary<string, Dictionary<string, string>> dataDic = GetDataDicDic();

                if (dataDic==null)
                {
                    return "null";
                }

                if (dataDic.ContainsKey(tag[0]) && dataDic[tag[0]].ContainsKey(tag[1]))
                {
                    return dataDic[tag[0]][tag[1]];
                }
                // Any exception from logging is swallowed, so the lookup still returns "null".
                try
                {
                    UnityEngine.Debug.LogErrorFormat("文字语言找不到___{0}__{1}", tag[0], tag[1]);
                }
                catch
                {

                }

            }
            return "null";
        }

        #endregion

        #region "语言管理类"
        /// <summary>
        /// Reserved key that names a group in the text format; its value is the group's key in the
        /// parsed table.
        /// </summary>
        private static string unitName = "#unit*#";

        public static string languagePath = null;// 默认的文本路径

        /// <summary>
        /// data下的 language +XX.xml python脚本未能加载 用java代替
        /// </summary>
        private static int LanguageType = 1200; //语言   //    日韩 法0 德1 意2 西语3 葡萄牙4cn简休5 俄6en英7  hk繁休8 fil菲律宾9 越10 马来印尼11  泰12 中东阿拉伯语13 其他35

        public static SystemLanguage S_GetSystemLanguageType
        { //https://baike.baidu.com/item/ISO%20639-1%E8%AF%AD%E8%A8%80%E4%BB%A3%E7%A0%81/10817675?fr=aladdin#o
            get
            {
                // Values above 1000, including the initial 1200, mean the language is not resolved
                // yet. SystemLanguage values are below that, so the device language is read once
                // and then cached. A value assigned through the setter skips this detection.
                if (LanguageType > 1000)
                {
                    LanguageType = (int)Application.systemLanguage;
                    // Detection stores ChineseSimplified as Chinese and Unknown as English, so
                    // neither of these two comes out of the detection step.
                    if (LanguageType == (int)SystemLanguage.ChineseSimplified)//Unity 把 o 当成 中文  
                    {
                        LanguageType = (int)SystemLanguage.Chinese;
                    }
                    else if (LanguageType == (int)SystemLanguage.Unknown)
                    {
                        LanguageType = (int)SystemLanguage.English;
                    }
                }
                return (SystemLanguage)LanguageType;
            }
            set
            {
                LanguageType = (int)value;
            }
        }


        #endregion
    }
}
