/*
 * Wraps one named setting per type (double, long, string) behind a Value property. The property
 * reads and writes through C_PlayerPrefs under the tag key, or, when the tag is null, keeps the
 * value only in the object's own defaultValue field. Each setter applies its checks, stores the
 * value, then raises d_ChangleEvent with the new value. Constructors seed C_PlayerPrefs with the
 * default when the key is not there yet, so later reads return the stored value instead of falling
 * back. Nothing here writes to disk; that happens when C_PlayerPrefs.Save runs.
 */
using System;
using UnityEngine;

namespace GallaVan
{
    public class C_DataStruct
    {
        /// <summary>
        /// Key under which the value lives in C_PlayerPrefs; null means the value is held in memory
        /// only.
        /// </summary>
        protected string tag;
    }

    /// <summary>
    /// Float类型的数据  
    /// 如果系统传入值不为null时，才是存储在文件中，
    /// 而不加载到该该脚本缓存，该脚本的缓存是过客
    /// </summary>
    public class DoubleData : C_DataStruct
    {
        /// <summary>
        /// 当Data值修改时调用
        /// </summary>
        public event Action<double> d_ChangleEvent;

        /// <summary>
        /// 默认值
        /// </summary>
        double defaultValue;

        /// <summary>
        /// When false, the setter refuses negative values.
        /// </summary>
        bool isCanLessThanZero;

        public double Value
        {
            set
            {
                // A rejected negative value is logged and dropped: nothing is stored and no event
                // is raised, so Value keeps returning its previous result.
                if (!isCanLessThanZero)
                {
                    if (value < 0)
                    {
                        Debug.LogErrorFormat("floatData数据存储出错____{0}___{1}", tag, value);
                        return;
                    }
                }

                // Only null counts as in-memory here; an empty tag is passed to C_PlayerPrefs as a
                // real key, although the constructor does not seed it.
                if (tag == null)
                {
                    defaultValue = value;
                }
                else
                {
                    C_PlayerPrefs.SetDouble(tag, value);
                }
                // The event fires on every accepted set, even when the new value equals the old
                // one. A handler exception is logged and swallowed, and any handlers after it in
                // the invocation list are not run.
                if (d_ChangleEvent != null)
                {
                    try
                    {
                        d_ChangleEvent(value);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("floatData改变事件出错____" + e.Message);
                    }
                }
            }
            get
            {
                if (tag == null)
                {
                    return defaultValue;
                }
                else
                {
                    // The default is only a fallback for a missing key; it is not written back
                    // here.
                    return C_PlayerPrefs.GetDouble(tag, defaultValue);
                }
            }
        }

        public DoubleData(string tag, double defaultValue = 0, bool isCanLessThanZero = true)
        {
            this.tag = tag;
            this.defaultValue = defaultValue;
            this.isCanLessThanZero = isCanLessThanZero;
            // HasKey looks across the long, double and string tables, so a key already stored as
            // another type blocks seeding and reads then fall back to defaultValue.
            if (!string.IsNullOrEmpty(tag))
            {
                if (!C_PlayerPrefs.HasKey(tag))
                {
                    C_PlayerPrefs.SetDouble(tag, defaultValue);
                }
            }

        }

    }

    /// <summary>
    /// Long类型的数据  
    /// 如果系统传入值不为null时，才是存储在文件中，
    /// 而不加载到该该脚本缓存，该脚本的缓存是过客
    /// </summary>
    public class LongData : C_DataStruct
    {
        /// <summary>
        /// 当Data值修改时调用
        /// </summary>
        public event Action<long> d_ChangleEvent;

        /// <summary>
        /// 默认值
        /// </summary>
        long defaultValue;

        bool isCanLessThanZero;
 
        public long Value
        {
            set
            {
                // Same rule as DoubleData: negative values are logged and ignored when negatives
                // are disallowed.
                if(!isCanLessThanZero)
                {
                    if (value < 0)
                    {
                        Debug.LogErrorFormat("LongData数据存储出错____{0}___{1}", tag, value);
                        return;
                    }
                }

                if (tag == null) 
                {
                    defaultValue = value;
                }
                else
                {
                    C_PlayerPrefs.SetLong(tag, value);
                }
                if (d_ChangleEvent != null)
                {
                    try
                    {
                        d_ChangleEvent(value);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("LongData改变事件出错___" + e.Message);
                    }
                }
            }
            get
            {
                if (tag == null)
                {
                    return defaultValue;
                }
                else
                {
                    return C_PlayerPrefs.GetLong(tag, defaultValue);
                }
            }
        }


        /// <summary>
        /// Example: new LongData("coin", 100) on a first run stores 100 under "coin"; on later runs
        /// the saved value is left untouched.
        /// </summary>
        public LongData(string tag, long defaultValue = 0, bool isCanLessThanZero = true)
        {
            this.tag = tag;
            this.defaultValue = defaultValue;
            this.isCanLessThanZero = isCanLessThanZero;
            if (!string.IsNullOrEmpty(tag))
            {
                if (!C_PlayerPrefs.HasKey(tag))
                {
                    C_PlayerPrefs.SetLong(tag, defaultValue);
                }
            }
        }
    }


    /// <summary>
    /// String类型的数据  
    /// 如果系统传入值不为null时，才是存储在文件中，
    /// 而不加载到该该脚本缓存，该脚本的缓存是过客
    /// </summary>
    public class StringData : C_DataStruct
    {
        /// <summary>
        /// 当Data值修改时调用
        /// </summary>
        public event Action<string> d_ChangleEvent;

        /// <summary>
        /// 默认值
        /// </summary>
        string defaultValue;

        public string Value
        {
            set
            {
                if (tag == null)
                {
                    defaultValue = value;
                }
                else
                {
                    C_PlayerPrefs.SetString(tag, value);
                }
                if (d_ChangleEvent != null)
                {
                    try
                    {
                        d_ChangleEvent(value);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("StringData改变事件出错____" + e.Message);
                    }
                }

            }
            get
            {
                if (tag == null)
                {
                    return defaultValue;
                }
                else
                {
                    return C_PlayerPrefs.GetString(tag, defaultValue);
                }
            }
        }

        /// <summary>
        /// The string variant has no range check, and its default is the empty string.
        /// </summary>
        public StringData(string tag, string defaultValue = "")
        {
            this.tag = tag;
            this.defaultValue = defaultValue;
            if (!string.IsNullOrEmpty(tag))
            {
                if (!C_PlayerPrefs.HasKey(tag))
                {
                    C_PlayerPrefs.SetString(tag, defaultValue);
                }
            }
        }

    }
}
