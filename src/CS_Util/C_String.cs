/*
 * Extension helpers for strings and collections, plus two keyed object pools. The string helpers
 * cover nested delimiter splitting, MD5 hex digests, Unity rich-text colour and size tags, and a
 * colour prefix that C_LogTxtSave reads back. They also cover compact time and number text,
 * base-62 and base-36 conversion, tab-separated row parsing and one-line dumps of arrays, lists
 * and dictionaries. C_ObjectPool0 keeps a free list and an in-use list per category, creating and
 * destroying objects through caller-set callbacks and capping the free list. C_WeObjectPool0
 * follows the same get and release path but builds objects itself with new and S_Init, with no
 * cap.
 */
using System.Collections.Generic;
using System.Text;
using System;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

namespace CS_Util
{
	public class C_String
	{
		public C_String(){}
	}

	public static class C_Extend_string0
	{
		/// <summary>
		/// Splits around the first startString and its matching endString, counting nesting: for
		/// a(b(c)d)e with ( and ) it returns a, b(c)d and e. weight starts at -1, drops at each
		/// later opener and rises at each closer, and the loop ends at 0 with indexLet on the
		/// matching closer.
		/// </summary>
		public static string[] S_SplitModule(this string content, string startString, string endString)
		{
			string[] strs = new string[3];

			int firstEndIndex = content.IndexOf(startString);
			int indexLet = firstEndIndex;
			int qzIndex = firstEndIndex;
			int weight = -1;
			while (weight < 0)
			{
				int startIndex = content.IndexOf(startString, qzIndex + 1);
				int endIndex = content.IndexOf(endString, qzIndex + 1);
				// With no further opener, startIndex is moved past the closer so the closer branch
				// is taken.
				if (startIndex < 0) startIndex = endIndex + 1;
				if (endIndex <= 0)
				{
					UnityEngine.Debug.LogErrorFormat ("超级错误.sssssssssssssss");
				}
				if (startIndex < endIndex)
				{
					qzIndex = startIndex;
					weight--;
				}
				else
				{
					qzIndex = endIndex;
					indexLet = qzIndex;
					weight++;
				}
			}
			//获得表达式的括号位置

			strs[0] = content.Substring(0, firstEndIndex);
			// The +1 offsets skip one character at each delimiter, so the split lines up only for
			// single-character delimiters.
			strs[1] = content.Substring(firstEndIndex + 1, indexLet - firstEndIndex - 1);
			strs[2] = content.Substring(indexLet + 1, content.Length - indexLet - 1);
			return strs;
		}
	
		/// <summary>
		/// Returns false when the string contains # followed by a digit, or any of @ &amp; _ * . ,
		/// - :, and true otherwise.
		/// </summary>
		public static bool S_是否合格(this string ss)
		{
			if (ss.Contains("#9")) return false;
			if (ss.Contains("#8")) return false;
			if (ss.Contains("#7")) return false;
			if (ss.Contains("#6")) return false;
			if (ss.Contains("#5")) return false;
			if (ss.Contains("#4")) return false;
			if (ss.Contains("#3")) return false;
			if (ss.Contains("#2")) return false;
			if (ss.Contains("#1")) return false;
			if (ss.Contains("#0")) return false;
			if (ss.Contains("@")) return false;
			if (ss.Contains("&")) return false;
			if (ss.Contains("_")) return false;
			if (ss.Contains("*")) return false;
			if (ss.Contains(".")) return false;
			if (ss.Contains(",")) return false;
			if (ss.Contains("-")) return false;
			if (ss.Contains(":")) return false;
			return true;
		}
		/// <summary>
		/// Returns the MD5 of the UTF-8 bytes as 32 lowercase hex characters, two per byte through
		/// the x2 format.
		/// </summary>
		public static string S_GetMD5(this string ss)
		{
			using (MD5 md5Hash = MD5.Create())
			{
				// Convert the input string to a byte array and compute the hash.
				byte[] data = System.Text.Encoding.UTF8.GetBytes(ss);
				data = md5Hash.ComputeHash(data);
				md5Hash.Clear();

				// Create a new Stringbuilder to collect the bytes
				// and create a string.
				StringBuilder sBuilder = new StringBuilder();

				// Loop through each byte of the hashed data 
				// and format each one as a hexadecimal string.
				for (int i = 0; i < data.Length; i++)
				{
					sBuilder.Append(data[i].ToString("x2"));
				}

				// Return the hexadecimal string.
				return sBuilder.ToString();
			}
		}
		/// <summary>
		/// Suffix table for S_NumberToString, indexed by the number of three-digit groups in the
		/// integer part.
		/// </summary>
		static char[] GetVs = new char[] { 'K', 'M', 'G', 'T', 'P', 'E', 'B', 'O', 'W', 'Y', 'X', 'U', 'N' };


		public static string S_SetColor(this string ss, string colorText, int fontSize)
		{
			return string.Format("<size={0}>{1}</size>", fontSize, S_SetColor(ss, colorText));
		}
		public static string S_SetColor(this string ss, string colorText)
		{
			return string.Format("<color=#{0}>{1}</color>", colorText, ss);
		}
		public static string S_SetColor(this string ss, int fontSize)
		{
			return string.Format("<size={0}>{1}</size>", fontSize, ss);
		}

		/// <summary>
		/// Produces #, colour, # and then the text, which S_GetLogColor splits back only when the
		/// colour is exactly six characters.
		/// </summary>
		public static string S_SetLogColor(this string ss, string colorText)
		{
			return string.Format("#{0}#{1}", colorText, ss);
		}
		/// <summary>
		/// The prefix is taken only when the string is longer than 8 characters with # at positions
		/// 0 and 7: #ff0000#hi gives colour ff0000 and text hi. Otherwise colorText is null and the
		/// string comes back unchanged.
		/// </summary>
		public static string S_GetLogColor(this string log, out string colorText)
		{
			if (log != null && log.Length > 8 && log[0] == '#' && log[7] == '#')
			{
				colorText = log.Substring(1, 6);
				log = log.Substring(8);
				return log;
			}
			colorText = null;
			return log;
		}

		/// <summary>
		/// Colour of the numbers in S_TimeToString output, shared by all calls.
		/// </summary>
		public static string textColor = "00ff00";
		/// <summary>
		/// The int cast truncates toward zero, so 59.9 seconds shows as 59s.
		/// </summary>
		public static string S_TimeToString(this float v秒)
		{
			return S_TimeToString((int)v秒);
		}
		/// <summary>
		/// Shows the largest non-zero unit and the next unit down only when that unit is non-zero,
		/// each number in a colour tag. 3725 gives 1h2m, 86400 gives 1d, and 0 gives 0s.
		/// </summary>
		public static string S_TimeToString(this int z秒)
		{
			string text = "";
			int day = z秒 / 60 / 60 / 24;
			int hour = z秒 / 60 / 60 % 24;
			int min = z秒 / 60 % 60;
			int s = z秒 % 60;

			if (day > 0)
			{
				text += string.Format("<color=#{0}>{1}</color>d", textColor, day);
				if (hour > 0)
				{
					text += string.Format("<color=#{0}>{1}</color>h", textColor, hour);
				}
			}
			else if (hour > 0)
			{
				text += string.Format("<color=#{0}>{1}</color>h", textColor, hour);
				if (min > 0)
				{
					text += string.Format("<color=#{0}>{1}</color>m", textColor, min);
				}
			}
			else if (min > 0)
			{
				text += string.Format("<color=#{0}>{1}</color>m", textColor, min);
				if (s > 0)
				{
					text += string.Format("<color=#{0}>{1}</color>s", textColor, s);
				}
			}
			else if (s > 0)
			{
				text += string.Format("<color=#{0}>{1}</color>s", textColor, s);
			}
			else
			{
				text += string.Format("<color=#{0}>{1}</color>s", textColor, 0);
			}
			return text;
		}
		public static string S_NumberToString(this int value, string format = "0")
		{
			return S_NumberToString((double)value, "0");
		}
		public static string S_NumberToString(this long value, string format = "0")
		{
			return S_NumberToString((double)value, "0");
		}
		/// <summary>
		/// Below 1000 the value is formatted directly. Larger values are rounded, cut to three
		/// significant digits, and given a decimal point set by digit count mod 3. So 1234 gives
		/// 1.23 plus GetVs[0], 12345 gives 12.3 plus GetVs[0], 123456 gives 123 plus GetVs[0], and
		/// 1234567 gives 1.23 plus GetVs[1].
		/// </summary>
		public static string S_NumberToString(this double value, string format = "0")
		{
			if (value < 1000)
			{
				return value.ToString(format);
			}
			var sss = value.ToString("0");
			int ff = sss.Length / 3;
			int fff = ff * 3;
			int ffff = sss.Length - fff;
			switch (ffff)
			{
				case 0:
					return sss.Substring(0, 3) + GetVs[ff - 2];
				case 1:
					return sss.Substring(0, 3).Insert(1, ".") + GetVs[ff - 1];
				case 2:
					return sss.Substring(0, 3).Insert(2, ".") + GetVs[ff - 1];
				default:
					return "rrro";
			}
		}

		//10进制到62进制
		public static string S_10进制到62进制(this long z数字)
		{
			// Digits are produced least significant first into a 20-byte buffer filled from the
			// end, then mapped with 0-9 to 0-9 (+48), 10-35 to a-z (+87) and 36-61 to A-Z (+29).
			// For 62 the remainders are 0 then 1, giving 10. Zero gives an empty string because
			// the loop never runs.
			int u进制 = 62;

			byte[] u字节组 = new byte[20];
			int u变量 = 0;
			while (z数字 != 0)
			{
				u变量++;
				u字节组[u字节组.Length - u变量] = byte.Parse((z数字 % u进制).ToString());
				z数字 = z数字 / u进制;

			}
			string zztt_显示 = "";
			for (int zzt = u字节组.Length - u变量; zzt < u字节组.Length; zzt++)
			{
				zztt_显示 += " " + u字节组[zzt];
				if (u字节组[zzt] < 10)
				{
					u字节组[zzt] = byte.Parse((u字节组[zzt] + 48).ToString());
				}
				else
				if (u字节组[zzt] < 36)
				{
					u字节组[zzt] = byte.Parse((u字节组[zzt] + 87).ToString());
				}
				else
				{
					u字节组[zzt] = byte.Parse((u字节组[zzt] + 29).ToString());
				}
			}


			return Encoding.UTF8.GetString(u字节组, u字节组.Length - u变量, u变量);
		}
		//62进制到10进制
		public static long S_62进制到10进制(this string ss)
		{
			// Inverts that mapping: bytes above 96 are lowercase (minus 87), those above 64 are
			// uppercase (minus 29), and the rest are digits (minus 48). Each digit is weighted by
			// 62 to the power of its distance from the end, so 10 gives 62 and an empty string
			// gives 0.
			int u进制 = 62;
			long u;
			u = 0;

			byte[] u字节组 = Encoding.UTF8.GetBytes(ss);


			for (int gg = 0; gg < u字节组.Length; gg++)
			{
				if (u字节组[gg] > 96)
				{
					u字节组[gg] = byte.Parse((u字节组[gg] - 87).ToString());
				}
				else
				if (u字节组[gg] > 64)
				{
					u字节组[gg] = byte.Parse((u字节组[gg] - 29).ToString());
				}
				else
				{
					u字节组[gg] = byte.Parse((u字节组[gg] - 48).ToString());
				}
				u += (long)u字节组[gg] * (long)Math.Pow(u进制, u字节组.Length - gg - 1);

			}
			return u;
		}


		//10进制到36进制
		public static string S_10进制到36进制(this int z数字)
		{
			// Same scheme with lowercase letters only: 35 gives z, 36 gives 10, and zero gives an
			// empty string.
			int u进制 = 36;
			byte[] u字节组 = new byte[20];
			int u变量 = 0;
			while (z数字 != 0)
			{
				u变量++;
				u字节组[u字节组.Length - u变量] = byte.Parse((z数字 % u进制).ToString());
				z数字 = z数字 / u进制;
			}
			string zztt_显示 = "";
			for (int zzt = u字节组.Length - u变量; zzt < u字节组.Length; zzt++)
			{
				zztt_显示 += " " + u字节组[zzt];
				if (u字节组[zzt] > 9)
				{
					u字节组[zzt] = byte.Parse((u字节组[zzt] + 87).ToString());
				}
				else
				{
					u字节组[zzt] = byte.Parse((u字节组[zzt] + 48).ToString());
				}
			}

			return Encoding.UTF8.GetString(u字节组, u字节组.Length - u变量, u变量);
		}
		//36进制到10进制
		public static int S_36进制到10进制(this string ss)
		{
			// Lowercase letters map to 10-35 and every other byte is read as a digit; z gives 35
			// and 10 gives 36.
			int u进制 = 36;
			int u;
			u = 0;

			byte[] u字节组 = Encoding.UTF8.GetBytes(ss);


			for (int gg = 0; gg < u字节组.Length; gg++)
			{
				if (u字节组[gg] > 96)
				{
					u字节组[gg] = byte.Parse((u字节组[gg] - 87).ToString());
				}
				else
				{
					u字节组[gg] = byte.Parse((u字节组[gg] - 48).ToString());
				}
				u += (int)u字节组[gg] * (int)Math.Pow(u进制, u字节组.Length - gg - 1);

			}
			return u;
		}
		/// <summary>
		/// Splits on carriage returns, then each row on tabs, and stores the whole row under its
		/// first column parsed as an int. Rows that fail to parse or repeat a key throw inside the
		/// try and are only logged. A line feed left at the start of a row is leading whitespace
		/// that int.Parse accepts.
		/// </summary>
		static public void S_解析表格数据(this string ss, Dictionary<int, string[]> z集合)
		{
			string[] s = ss.Split('\r');
			for (int i = 0; i < s.Length; i++)
			{
				try
				{
					string[] ss11 = s[i].Split('\t');
					int exlId = int.Parse(ss11[0]);
					z集合.Add(exlId, ss11);
				}
				catch (System.Exception ddd)
				{
					Debug.LogErrorFormat("解析出错_" + s[i] + "\n_" + ddd.StackTrace);
				}
			}
		}


		/// <summary>
		/// Joins elements with ,_ after passing each through d_GetObj when it is given; a null or
		/// empty array gives the text null.
		/// </summary>
		public static string ToStringLog<T>(this T[] array, Func<T, object> d_GetObj = null)
		{
			if (array == null || array.Length == 0)
			{
				return "null";
			}
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < array.Length; i++)
			{
				object obj = array[i];
				if (d_GetObj != null) obj = d_GetObj(array[i]);
				if (i == 0)
				{
					sb.AppendFormat("{0}", obj);
				}
				else
				{
					sb.AppendFormat(",_{0}", obj);
				}
			}
			return sb.ToString();
		}
		/// <summary>
		/// Inner arrays are joined with ,_ and separated by +, so rows 1,2 and 3 give 1,_2+3.
		/// </summary>
		public static string ToStringLog<T>(this T[][] array, Func<T, object> d_GetObj = null)
		{
			if (array == null || array.Length == 0)
			{
				return "null";
			}
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < array.Length; i++)
			{
				if (i != 0) sb.Append("+");
				for (int j = 0; j < array[i].Length; j++)
				{
					object obj = array[i][j];
					if (d_GetObj != null) obj = d_GetObj(array[i][j]);
					if (j == 0)
					{
						sb.AppendFormat("{0}", obj);
					}
					else
					{
						sb.AppendFormat(",_{0}", obj);
					}
				}
			}
			return sb.ToString();
		}

		public static string ToStringLog<T>(this List<T> list, Func<T, object> d_GetObj = null)
		{
			if (list == null || list.Count == 0)
			{
				return "null";
			}
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < list.Count; i++)
			{
				object obj = list[i];
				if (d_GetObj != null) obj = d_GetObj(list[i]);
				if (i == 0)
				{
					sb.AppendFormat("{0}", obj);
				}
				else
				{
					sb.AppendFormat(",_{0}", obj);
				}
			}
			return sb.ToString();
		}
		public static string ToStringLog<T>(this List<List<T>> list, Func<T, object> d_GetObj = null)
		{
			if (list == null || list.Count == 0)
			{
				return "null";
			}
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < list.Count; i++)
			{
				if (i != 0) sb.Append("+");
				for (int j = 0; j < list[i].Count; j++)
				{
					object obj = list[i][j];
					if (d_GetObj != null) obj = d_GetObj(list[i][j]);
					if (j == 0)
					{
						sb.AppendFormat("{0}", obj);
					}
					else
					{
						sb.AppendFormat(",_{0}", obj);
					}
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Writes key=value pairs joined by ,_ in enumeration order. Without d_GetObj,
		/// reference-type values print as obj or null and value types print themselves, so 1:5 and
		/// 2:7 give 1=5,_2=7.
		/// </summary>
		public static string ToStringLog<T, V>(this Dictionary<T, V> dic0, Func<V, object> d_GetObj = null)
		{
			if (dic0 == null || dic0.Count == 0)
			{
				return "null";
			}

			bool bbbClass = typeof(V).IsClass;
			StringBuilder sb = new StringBuilder();
			int iii = 0;
			foreach (var ss in dic0)
			{
				object obj = 0;
				if (d_GetObj != null)
				{
					obj = d_GetObj(ss.Value);
				}
				else if (bbbClass)
				{
					if (ss.Value == null) obj = "null";
					else obj = "obj";
				}
				else
				{
					obj = ss.Value;
				}
				if (iii == 0)
				{
					sb.AppendFormat("{0}={1}", ss.Key, obj);
				}
				else
				{
					sb.AppendFormat(",_{0}={1}", ss.Key, obj);
				}
				iii++;
			}
			return sb.ToString();
		}
	}


	/// <summary>
	/// Objects move per category between deathDic, the free list, and useDic, the handed-out list.
	/// d_ObjCreateEvent must be set before S_GetObj, and both d_ObjDeathEvent and d_ObjDestroyEvent
	/// before S_SetToDeathList.
	/// </summary>
	public class C_ObjectPool0<TCategory, TObj> where TObj : class
	{
		public Dictionary<TCategory, List<TObj>> useDic = new Dictionary<TCategory, List<TObj>>();
		protected Dictionary<TCategory, List<TObj>> deathDic = new Dictionary<TCategory, List<TObj>>();
		/// <summary>
		/// Copied into deathNumberLimitDic the first time a category releases an object; later
		/// changes do not affect categories already recorded.
		/// </summary>
		public int defDeathMaxNumber = 200;
		protected Dictionary<TCategory, int> deathNumberLimitDic = new Dictionary<TCategory, int>();
		/// <summary>
		/// Peak number of objects per category handed out at once.
		/// </summary>
		protected Dictionary<TCategory, int> useMaxNumberDic = new Dictionary<TCategory, int>();
		public System.Func<TCategory, TObj> d_ObjCreateEvent;
		public System.Action<TCategory, TObj> d_ObjDeathEvent;
		public System.Action<TCategory, TObj> d_ObjDestroyEvent;
		/// <summary>
		/// When the free list is empty, batchCreateNumber objects are created, or 3 if that is zero
		/// or negative. If the factory returns null partway through, objects already made stay free
		/// and null is returned.
		/// </summary>
		public TObj S_GetObj(TCategory onlyId, int batchCreateNumber = 5)
		{
			if (d_ObjCreateEvent == null)
			{
				UnityEngine.Debug.LogError("错误_对象池创建事件不能为null " + typeof(TObj));
				return null;
			}

			if (!deathDic.ContainsKey(onlyId))
			{
				deathDic[onlyId] = new List<TObj>();
			}

			if (deathDic[onlyId].Count == 0)
			{
				if (batchCreateNumber <= 0) batchCreateNumber = 3;
				   for (int i = 0; i < batchCreateNumber; i++)
				{
					var obj1 = d_ObjCreateEvent(onlyId);
					if (obj1 == null)
					{
						UnityEngine.Debug.LogErrorFormat("对象池创建物体==null {0}", onlyId);
						return null;
					}
					deathDic[onlyId].Add(obj1);
				}
			}
			   var obj = deathDic[onlyId][0];

			deathDic[onlyId].Remove(obj);
			if (!useDic.ContainsKey(onlyId))
			{
				useDic[onlyId] = new List<TObj>();
			}
			useDic[onlyId].Add(obj);

			if (!useMaxNumberDic.ContainsKey(onlyId))
			{
				useMaxNumberDic[onlyId] = 0;
			}
			if (useMaxNumberDic[onlyId] < useDic[onlyId].Count)
			{
				useMaxNumberDic[onlyId] = useDic[onlyId].Count;
			}

			return obj;
		}

		/// <summary>
		/// A release of an object already in the free list is logged and ignored. Otherwise
		/// d_ObjDeathEvent runs and the object leaves the in-use list. It is kept only while the
		/// free list is below the cap, so with a cap of 200 and 200 free objects it goes to
		/// d_ObjDestroyEvent.
		/// </summary>
		public void S_SetToDeathList(TCategory onlyId, TObj obj)
		{
			if (onlyId == null)
			{
				UnityEngine.Debug.LogError("错误_对象池死亡事件___assetsOnlyPath不能为null ");
				return;
			}
			if (obj == null)
			{
				UnityEngine.Debug.LogError("错误_对象池死亡事件___value不能为null ");
				return;
			}

			if (d_ObjDeathEvent == null)
			{
				UnityEngine.Debug.LogError("错误_对象池死亡事件__d_ObjDeathEvent不能为null " + typeof(TObj));
				return;
			}
			if (d_ObjDestroyEvent == null)
			{
				UnityEngine.Debug.LogError("错误_对象池销毁事件__d_ObjDestroyEvent不能为null " + typeof(TObj));
				return;
			}

			if (!deathDic.ContainsKey(onlyId))
			{
				deathDic[onlyId] = new List<TObj>();
			}

			if (deathDic[onlyId].Contains(obj))
			{
				UnityEngine.Debug.LogErrorFormat("对象池__元素重复死亡_____{0}_______{1}___{2}_", obj.GetType().Name, onlyId, obj.GetHashCode());
				return;
			}

			d_ObjDeathEvent(onlyId, obj);

			if (!useDic.ContainsKey(onlyId))
			{
				useDic[onlyId] = new List<TObj>();
			}
			useDic[onlyId].Remove(obj);

			if (!deathNumberLimitDic.ContainsKey(onlyId))
			{
				deathNumberLimitDic[onlyId] = defDeathMaxNumber;
			}
			if (deathNumberLimitDic[onlyId] <= deathDic[onlyId].Count)
			{
				d_ObjDestroyEvent(onlyId, obj);
			}
			else
			{
				deathDic[onlyId].Add(obj);
			}
		}


		/// <summary>
		/// With cap 2 and 5 free objects, entries 2 to 4 are passed to d_ObjDestroyEvent and
		/// removed; a zero or negative cap becomes 3.
		/// </summary>
		public void S_SetDeathMaxNumber(TCategory onlyId, int maxNumber)
		{
			if (maxNumber <= 0) maxNumber = 3;
			deathNumberLimitDic[onlyId] = maxNumber;
			if (deathDic.ContainsKey(onlyId))
			{
				var ssssss = deathDic[onlyId];
				for (int i = maxNumber; i < ssssss.Count; i++)
				{
					d_ObjDestroyEvent(onlyId, ssssss[i]);
				}
				if (ssssss.Count > maxNumber) ssssss.RemoveRange(maxNumber, ssssss.Count - maxNumber);
			}
		}
		/// <summary>
		/// Handed-out objects are forgotten without callbacks. Free objects go to d_ObjDestroyEvent
		/// when it is set, and caps and peak counts remain.
		/// </summary>
		public virtual void Clear(params TCategory[] onlyIds)
		{
			for (int i = 0; i < onlyIds.Length; i++)
			{
				var ss = onlyIds[i];
				this.useDic.Remove(ss);
				if (d_ObjDestroyEvent != null && deathDic.ContainsKey(ss))
				{
					var ssssss = deathDic[ss];
					for (int i1 = 0; i1 < ssssss.Count; i1++)
					{
						d_ObjDestroyEvent(ss, ssssss[i1]);
					}
				}
				deathDic.Remove(ss);
			}

		}

		/// <summary>
		/// Empties both lists for every category without calling any callback; caps and peak counts
		/// are kept.
		/// </summary>
		public virtual void Clear()
		{
			this.deathDic.Clear();
			this.useDic.Clear();
		}
		public void Update()
		{
		}
	}

	public class C_WeObjectPool0<TCategory, TValue> where TValue : class,I_WeObjectPool<TCategory>
	{
		public Dictionary<TCategory, List<TValue>> useDic = new Dictionary<TCategory, List<TValue>>();

		private Dictionary<TCategory, List<TValue>> deathDic = new Dictionary<TCategory, List<TValue>>();

		/// <summary>
		/// New objects are created only when the category's free list is empty. The front free
		/// object is cast with as, so a category whose front object is another concrete type yields
		/// null.
		/// </summary>
		public class2T S_GetObj<class2T>(TCategory onlyId, int batchCreateNumber = 5) where class2T : class, TValue, new()
		{
			if (!deathDic.ContainsKey(onlyId))
			{
				deathDic[onlyId] = new List<TValue>();
			}

			if (deathDic[onlyId].Count == 0)
			{
				if (batchCreateNumber <= 0) batchCreateNumber = 3;
				for (int i = 0; i < batchCreateNumber; i++)
				{
					TValue iTempValue = new class2T();
					iTempValue.S_Init(onlyId);
					deathDic[onlyId].Add(iTempValue);
				}
			}
			var obj = deathDic[onlyId][0] as class2T;

			deathDic[onlyId].Remove(obj);
			if (!useDic.ContainsKey(onlyId))
			{
				useDic[onlyId] = new List<TValue>();
			}
			useDic[onlyId].Add(obj);

			return obj;
		}

		/// <summary>
		/// Repeat releases are logged and ignored. Otherwise the object moves from the in-use list,
		/// when the category has one, to the free list, which has no limit.
		/// </summary>
		public void S_SetToDeathList(TCategory onlyId, TValue obj)
		{
			if (onlyId == null)
			{
				UnityEngine.Debug.LogError("错误_对象池死亡事件___assetsOnlyPath不能为null ");
				return;
			}
			if (obj == null)
			{
				UnityEngine.Debug.LogError("错误_对象池死亡事件___obj不能为null ");
				return;
			}

			if (!deathDic.ContainsKey(onlyId))
			{
				deathDic[onlyId] = new List<TValue>();
			}

			if (deathDic[onlyId].Contains(obj))
			{
				UnityEngine.Debug.LogErrorFormat("对象池__元素重复死亡_____{0}_______{1}___{2}_", obj.GetType().Name, onlyId, obj.GetHashCode());
				return;
			}
			if (useDic.ContainsKey(onlyId))
			{
				useDic[onlyId].Remove(obj);
			}
			deathDic[onlyId].Add(obj);
		}
		public virtual void Clear()
		{
			this.deathDic.Clear();
			this.useDic.Clear();
		}
	}

}
