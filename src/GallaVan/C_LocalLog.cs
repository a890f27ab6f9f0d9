/*
 * Buffers log messages in memory and writes them as HTML pages under a logList folder, with one
 * folder per device label and day, and one file per session time. It rolls to a new file every
 * 3000 messages. The constructor builds the session path and writes the first page header.
 * S_AddLog numbers each message, opens a new page when the number crosses a 3000 boundary, and
 * flushes once more than 300 messages are buffered. S_SaveData appends the buffer to the current
 * page and empties it, so callers should call it before shutdown to write the remainder.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace GallaVan
{
    public class C_LocalLog
    {
        /// <summary>
        /// 设备发起记录的理由或者信息
        /// </summary>
        public string deviceInfo;

        /// <summary>
        /// 消息号记录
        /// </summary>
        public long msgIndex = 0;

        /// <summary>
        /// 文件号记录
        /// </summary>
        public long fileIndex = 0;

        /// <summary>
        /// 数据保存路径前缀
        /// </summary>
        string prefixPath;

        //一次对话记录的文件夹名称
        string fileName;

        //一个文件中最大的消息编号
        int maxMsgNumberLimit = 3000;

        //完整的路径
        string fullPath;

        /// <summary>
        /// Messages added since the last flush, in arrival order.
        /// </summary>
        List<m_Log> logList = new List<m_Log>();

        /// <param name="deviceInfo">设备发起记录的理由或者信息</param>
        /// <param name="prefixPath">数据保存路径前缀 默认为null时，路径为桌面的logList文件夹</param>
        public C_LocalLog(string deviceInfo, string prefixPath = null)
        {
            // A null prefixPath ends up as the desktop directory.
            if (prefixPath == null)
            {
                prefixPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

                prefixPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            }

            // Characters that Windows forbids in file names are removed because deviceInfo becomes
            // a folder name in the log path.
            deviceInfo = deviceInfo.Replace("\\", "");
            deviceInfo = deviceInfo.Replace("/", "");
            deviceInfo = deviceInfo.Replace(":", "");
            deviceInfo = deviceInfo.Replace("?", "");
            deviceInfo = deviceInfo.Replace("*", "");
            deviceInfo = deviceInfo.Replace("\"", "");
            deviceInfo = deviceInfo.Replace("<", "");
            deviceInfo = deviceInfo.Replace(">", "");

            this.deviceInfo = deviceInfo;
            this.prefixPath = prefixPath;

            // The result is a device folder, a subfolder named for the day, and a file stem made
            // of hour, minute and second; S_CreateFile adds the page number and extension.
            fileName = string.Format("{0}/{1}/{2}", deviceInfo, System.DateTime.Now.ToString("yyyy年MM月dd号"), System.DateTime.Now.ToString("HH点mm分ss秒"));
            S_CreateFile();
        }

        void S_CreateFile()
        {
            // Example: with msgIndex 6123 and a 3000 limit, fileIndex is 2, so the page ends in
            // _2.html.
            fileIndex = (msgIndex / maxMsgNumberLimit);
            fullPath = string.Format("{0}/logList/{1}_{2}.html", prefixPath, fileName, fileIndex);

            string dir = Path.GetDirectoryName(fullPath);
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

            //写入文件头
            StringBuilder sb = new StringBuilder(); 
            sb.AppendFormat("<html>\r\n<title>{0}</title>\r\n<body bgcolor='#222222'>\r\n", deviceInfo);

            // The embedded script hides every gray (#666666) stack-trace line on load, and a click
            // on a message line shows or hides the stack line that follows it.
            string jsStr =
    @"<script type='text/javascript'>
  window.onload = function(){
        var fonts = document.getElementsByTagName('font');
        for (var i = 0, j = fonts.length; i < j; i++) {
            if (fonts[i].color == '#666666') {
                fonts[i].style.display = 'none';
                var br = fonts[i].nextElementSibling;
                if (br.nodeName != 'br') br.style.display = 'none';
            } else {
                fonts[i].onclick = function(){
                    var next = this.nextElementSibling;
                    if (next.nodeName != 'font') next = next.nextElementSibling;
                    if (next.style.display == 'none')
                        next.style.display = 'block';
                    else
                        next.style.display = 'none';
                }
            }
        }
    }
</script> 
";
            sb.Append(jsStr);

            sb.AppendFormat("<font size = '3' color = '#00bb88' > {0} </font><br/>\r\n", fileName);

            sb.AppendFormat("<br/>");
 
            // WriteAllText replaces any file already at fullPath, so the header is always the
            // first thing in the page.
            File.WriteAllText(fullPath, sb.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// 添加日志
        /// </summary>
        public void S_AddLog(string condition, string stackTrace, byte type, string currentTime)
        {
            m_Log log = new m_Log
            {
                msgType = type,
                msgIndex = msgIndex++,
                log = condition,
                stackTrace = stackTrace,
            };   
            log.time = currentTime ?? "";

            //启用新文件与新的消息编号
            if (fileIndex != (msgIndex / maxMsgNumberLimit))
            {
                S_CreateFile();
            }

            logList.Add(log);

            //记录量达到上限
            if (logList.Count > 300)
            {
                S_SaveData();
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        public void S_SaveData()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < logList.Count; i++)
            {
                // Multi-line messages continue on new HTML lines indented by four en spaces.
                string log2 = logList[i].log.Replace("\n", "<br>&ensp;&ensp;&ensp;&ensp;");

                // The type codes follow Unity's LogType order as listed below; any other value
                // writes no message line, though its stack-trace line is still written.
                switch (logList[i].msgType)
                {
                    //Error  = 0,
                    //Assert = 1,
                    //Warning = 2,
                    //Log = 3,
                    //Exception = 4,

                    case 0:
                        sb.AppendFormat("\t<font size = '1' color = '#990022' style='background-color:#220000' > {0}>-  {1}</font><br/>\r\n", logList[i].msgIndex, log2);
                        break;
                    case 1:
                        sb.AppendFormat("\t<font size = '1' color = '#9999bb' > {0}>-  {1}</font><br/>\r\n", logList[i].msgIndex, log2);
                        break;
                    case 2:
                        sb.AppendFormat("\t<font size = '1' color = '#999900' style='background-color:#444400' > {0}>-  {1}</font><br/>\r\n", logList[i].msgIndex, log2);
                        break;
                    case 3:
                        sb.AppendFormat("\t<font size = '1' color = '#90aa90' > {0}>-  {1}</font><br/>\r\n", logList[i].msgIndex, log2);
                        break;
                    case 4:
                        sb.AppendFormat("\t<font size = '1' color = '#ff00ff' style='background-color:#880088' > {0}>-  {1}</font><br/>\r\n", logList[i].msgIndex, log2);
                        break;
                }

                // Gray line holding the time and stack trace, which the page script hides until
                // the message line above it is clicked. Both condition and stackTrace must be
                // non-null, since each goes through Replace.
                sb.AppendFormat("\t<font size = '1' color = '#666666' > {0}===>{1}</font><br/>\r\n", logList[i].time, logList[i].stackTrace.Replace("\n", "<br>"));
            }
            // Append mode keeps the header written by S_CreateFile and the entries already
            // flushed.
            using (StreamWriter sw = new StreamWriter(fullPath, true))
            {
                sw.Write(sb.ToString());
            }
            logList.Clear();
        }

        struct m_Log
        {
            public byte msgType;

            public long msgIndex;

            public string log;

            public string stackTrace;

            public string time;
        }
    }
}
