/*
 * Provides helpers for building a signed payment request: a Unix timestamp, a random string drawn
 * from selectable character sets, and an MD5 signature. GetSign joins the fields as sorted
 * key=value pairs, appends SDKMgr's SIGNKEY and hashes the result with GetStrMd5. It needs
 * SDKMgr.Instance to be set, which happens in SDKMgr.Awake.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class SDKForIOS : SDKBase
{
    /// <summary>
    /// -时间戳
    /// </summary>
    /// <returns></returns>
    public long GetTimeStamp(bool bflag = true)
    {
        // Time elapsed since the Unix epoch in UTC. bflag true gives seconds and false gives
        // milliseconds, and Convert.ToInt64 rounds the fraction rather than truncating it.
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        long time;
        if (bflag)
        {
            time = Convert.ToInt64(ts.TotalSeconds);
        }
        else
        {
            time = Convert.ToInt64(ts.TotalMilliseconds);
        }
        return time;
    }


    /// <summary>
    /// -随机数
    /// </summary>
    /// <param name="length"></param>
    /// <param name="useNum"></param>
    /// <param name="useLow"></param>
    /// <param name="useUpp"></param>
    /// <param name="useSpe"></param>
    /// <param name="custom"></param>
    /// <returns></returns>
    public string GetRandomString(int length, bool useNum = true, bool useLow = true, bool useUpp = true, bool useSpe = false, string custom = "")
    {
        // Four bytes from the cryptographic generator seed System.Random, which then picks every
        // character.
        byte[] b = new byte[4];
        new System.Security.Cryptography.RNGCryptoServiceProvider().GetBytes(b);
        System.Random r = new System.Random(BitConverter.ToInt32(b, 0));
        // The custom characters come first in the pool. Characters that appear in more than one
        // set are picked more often.
        string s = null, str = custom;
        if (useNum == true) { str += "0123456789"; }
        if (useLow == true) { str += "abcdefghijklmnopqrstuvwxyz"; }
        if (useUpp == true) { str += "ABCDEFGHIJKLMNOPQRSTUVWXYZ"; }
        if (useSpe == true) { str += "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~"; }
        for (int i = 0; i < length; i++)
        {
            // Each character is drawn uniformly from the pool. A length of 0 returns null, not an
            // empty string. An empty pool makes Next return 0, and Substring then throws.
            s += str.Substring(r.Next(0, str.Length), 1);
        }
        return s;
    }
    /// <summary>
    /// -微信支付的签名算法
    /// </summary>
    /// <param name="appid"></param>
    /// <param name="partnerid"></param>
    /// <param name="prepayid"></param>
    /// <param name="package"></param>
    /// <param name="noncestr"></param>
    /// <param name="timestamp"></param>
    /// <returns></returns>
    public string GetSign(string appid, string partnerid, string prepayid, string package, string noncestr, string timestamp)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("appid", appid);
        dic.Add("partnerid", partnerid);
        dic.Add("prepayid", prepayid);
        dic.Add("package", package);
        dic.Add("noncestr", noncestr);
        dic.Add("timestamp", timestamp);
        //字典排序
        var keys = dic.Keys.ToArray();

        //Sort it.
        Array.Sort(keys, string.CompareOrdinal);

        string str = "";
        for (int i = 0; i < keys.Length; i++)
        {
            // Builds appid=A&noncestr=N&... with a trailing ampersand that the key suffix follows.
            // Values are inserted without URL encoding.
            str = str + keys[i] + "=" + dic[keys[i]] + "&";
        }

        str = str + "key=" + SDKMgr.Instance.SIGNKEY;
        // The 32-character hex digest is returned in upper case.
        return GetStrMd5(str).ToUpper();
    }
    public string GetStrMd5(string tempStr)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(tempStr);

        var md5 = new MD5CryptoServiceProvider();
        byte[] result = md5.ComputeHash(bytes);

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < result.Length; i++)
        {
            // The x2 format writes each byte as two lowercase hex digits, so the 16-byte digest
            // becomes 32 characters.
            sb.Append(result[i].ToString("x2"));
        }
        return sb.ToString();
    }
}
