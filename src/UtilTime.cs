/*
 * Converts between DateTime values and numeric time stamps counted from the Unix epoch, and
 * computes time differences. Most methods take the epoch in the device's local time zone and count
 * seconds from it. ConvertDateTimeInt returns milliseconds, and long2Datetime reads milliseconds
 * from a UTC epoch. The difference helpers convert stamps through ConvertIntDatetime and compare
 * them with DateTime.Now or with each other.
 */
using System;

public class UtilTime {

    /// <summary>
    /// 获取当前时间戳
    /// </summary>
    /// <param name="time">当前时间</param>
    /// <returns>时间戳</returns>
    public static long ConvertDateTimeInt(DateTime time)
    {
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区  
        // Seconds are truncated before scaling, so the result is a whole number of seconds
        // expressed in milliseconds: 1.7 s gives 1000.
        long timeStap = (long)((time - startTime).TotalSeconds) * 1000L; // 相差秒数  
        return timeStap;
    }

    /// <summary>
    /// 根据时间戳获取时间
    /// </summary>
    /// <param name="aaaTiem"></param>
    /// <returns></returns>
    public static DateTime ConvertIntDatetime(long aaaTiem)
    {
        // Reads the stamp as seconds, not as the milliseconds that ConvertDateTimeInt returns.
        return ConvertIntDatetimeBySec(aaaTiem);
    }
    
     /// <summary>
     /// 根据时间戳获取时间(秒级)
    /// </summary>
    /// <param name="aaaTiem"></param>
    /// <returns></returns>
    public static DateTime ConvertIntDatetimeBySec(long aaaTiem)
    {
        // The stamp is widened to double for AddSeconds, which throws if the result falls outside
        // the range of DateTime.
        var t = (double)aaaTiem;
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区  
        startTime = startTime.AddSeconds(t);
        return startTime; 
    }
    
    /// <summary>
    /// 根据时间戳获取时间(秒级)
   /// </summary>
   /// <param name="aaaTiem"></param>
   /// <returns></returns>
    public static DateTime ConvertIntDatetimeBySec_2(long aaaTiem) {
        var t = (double)aaaTiem;
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区  
        startTime = startTime.AddSeconds(t);
        // Takes a further eight hours off after the local-time conversion, whatever the device's
        // zone.
        startTime = startTime.AddHours(-8);
        return startTime;
    }

    /// <summary>
    /// 根据字符串时间获取时间戳
    /// </summary>
    /// <param name="timeStr"></param>
    /// <returns></returns>
    public static long ConvertStringToLong(string timeStr)
    {
        // DateTime.Parse uses the current culture and throws on null or unparseable text.
        DateTime datetime = DateTime.Parse(timeStr);
        return ConvertDateTimeInt(datetime);  
    } 

    /// <summary>
    /// 根据字符串时间获取时间
    /// </summary>
    /// <param name="timeStr"></param>
    /// <returns></returns>
    public static DateTime ConvertStringToDateTime(string timeStr)
    {
        return DateTime.Parse(timeStr);
    }

    /// <summary>
    /// 根据系统时间获取时间差
    /// </summary>
    /// <param name="showTime"></param>
    /// <returns></returns>
    public static TimeSpan getTimeSpanBySystem(long showTime)
    {
        var time = ConvertIntDatetime(showTime);
        return DateTime.Now - time;
    }

    /// <summary>
    /// 根据时间戳计算时间差
    /// </summary>
    /// <param name="showTime1"></param>
    /// <param name="showTime2"></param>
    /// <returns></returns>
    public static TimeSpan getTimeSpanByTwoTime(long showTime1, long showTime2)
    {
        var time1 = ConvertIntDatetime(showTime1);
        var time2 = ConvertIntDatetime(showTime2);
        return time1 - time2;
    }

    /// <summary>
    /// 根据系统时间获取秒差值
    /// </summary>
    /// <param name="showTime"></param>
    /// <returns></returns>
    public static long getTimeDisSecondsBySystem(long showTime)
    {
        // The fractional part is cut off by splitting the text at '.', so 90.7 becomes 90 and -3.5
        // becomes -3; a value beyond the int range throws OverflowException.
        return int.Parse(getTimeSpanBySystem(showTime).TotalSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.')[0]);
    }

    /// <summary>
    /// 计算两个时间戳之间的秒值
    /// </summary>
    /// <param name="showTime1"></param>
    /// <param name="showTime2"></param>
    /// <returns></returns>
    public static long getTimeDisSecondsByTwoTime(long showTime1, long showTime2)
    {
        
        // Positive when the first stamp is later than the second.
        return int.Parse(getTimeSpanByTwoTime(showTime1, showTime2).TotalSeconds.ToString().Split('.')[0]);
    }

    /// <summary>
    /// 转换时间显示
    /// </summary>
    public static string convertTimeShow2(int secondTime)
    {
        //计算是否是一天内
        if (secondTime > 24 * 60 * 60)
        {
            // Days are shown only for more than a full day, using integer division: 90000 gives 1
            // with the day suffix, while exactly 86400 falls through to 24 hours.
            return (secondTime / (24 * 60 * 60)) + "天";
        }
        else if ((secondTime / (60 * 60)) >= 1)
        {
            return (secondTime / (60 * 60)) + "小时";
        }
        // Anything below 3600 seconds, including zero and negative values, returns the
        // less-than-an-hour text.
        return "小于1小时";
    }
    #region 时间戳转换
    /// <summary>
    /// 将c# DateTime时间格式转换为Unix时间戳格式  
    /// </summary>
    /// <param name="time"> DateTime时间格式</param>
    /// <returns>Unix时间戳格式</returns>
    public static long dateTime2Second(DateTime time)
    {
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区  
        // Same as ConvertDateTimeInt, but without the millisecond scaling.
        long timeStap = (long)((time - startTime).TotalSeconds); // 相差秒数  
        return timeStap;
    }

    /// <summary>
    /// 将Unix时间戳转换为DateTime时间  
    /// </summary>
    /// <param name="seconds">Unix时间戳format</param>
    /// <returns>DateTime时间格式</returns>
    public static DateTime second2Datetime(long seconds)
    {
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区  
        startTime = startTime.AddSeconds(seconds);
        return startTime;
    }

    /// <summary>
    /// 将 时间string转换为DateTime时间  
    /// </summary>
    /// <param name="timeStr">时间string</param>
    /// <returns>DateTime时间格式</returns>
    public static DateTime format2DateTime(string timeStr)
    {
        return DateTime.Parse(timeStr);
    }

    /// <summary>
    ///  根据系统时间获取时间差
    /// </summary>
    /// <param name="showTime">时间戳</param>
    /// <returns>相差时间 TimeSpan</returns>
    public static TimeSpan getTimeSpan2Current(long showTime)
    {
        // Positive when the stamp is in the past.
        DateTime time = second2Datetime(showTime);
        return DateTime.Now - time;
    }

    /// <summary>
    /// 将(java)Unix时间戳转换为DateTime时间  
    /// </summary>
    /// <param name="seconds">Unix时间戳format</param>
    /// <returns>DateTime时间格式</returns>
    public static DateTime long2Datetime(long seconds)
    {
        // The value is added as milliseconds to a UTC epoch and the result is converted to local
        // time: 1500 gives 1.5 seconds past the epoch.
        System.DateTime dateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        return dateTime.AddMilliseconds(seconds).ToLocalTime();
    }

    #endregion
}
