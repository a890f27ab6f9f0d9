/*
 * Writes log entries to HTML files in a folder tree built from the device text and the start date
 * and time, keeping entries in memory and appending them in batches. The constructor registers
 * each instance in a static list, builds the relative file name and calls S_CreateFile, which
 * writes the HTML header and an inline script. S_AddLog numbers each entry, starts a new file
 * whenever that number crosses a multiple of maxMsgNumberLimit, and flushes through SaveData once
 * more than 300 entries are buffered. SaveData writes each entry as a visible message line plus a
 * detail line that the script hides and lets the reader toggle. S_SaveData flushes every
 * registered instance, and S_Clear flushes one and unregisters it.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net;
using System;

namespace CS_Util
{
    public class C_LogTxtSave
    {
        public string prefixPath { get; private set; }
        public string deviceInfo;
        /// <summary>
        /// msgIndex counts every entry ever added and is stored in each entry; fileIndex is the
        /// number of the file currently written, msgIndex / maxMsgNumberLimit at the time it was
        /// created.
        /// </summary>
        private long msgIndex = 0, fileIndex = 0;
        private string fileName;
        /// <summary>
        /// Public mirror of _saveFullPath, read for example by the console message in S_SaveData.
        /// </summary>
        public string o_saveFullPath { get; private set; }
        private string _saveFullPath;
        /// <summary>
        /// Entries per file: entries 0 to 2999 go to file _0, entries 3000 to 5999 to file _1, and
        /// so on.
        /// </summary>
        private int maxMsgNumberLimit = 3000;
        private struct m_Log
        {
            public byte msgType;
            public long msgIndex;
            public string log, stackTrace;
            public string time;
        }
        List<m_Log> logList = new List<m_Log>();

        /// <summary>
        /// Registry of live instances: added in the constructor, removed by S_Clear, walked by
        /// S_SaveData.
        /// </summary>
        static List<C_LogTxtSave> o_localLogs = new List<C_LogTxtSave>();
        public C_LogTxtSave(string deviceInfo, string prefixPath = null)
        {
            // When no prefix is given, the second assignment leaves the desktop directory as the
            // root.
            if (prefixPath == null)
            {
                prefixPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                prefixPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);
            }
            o_localLogs.Add(this);
            // These characters are removed because deviceInfo becomes a folder name inside
            // fileName.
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
            // The slashes turn deviceInfo and the start date into folders and the start time into
            // the file stem, so files land at prefixPath/logList/device/date/time_N.html.
            this.fileName = string.Format("{0}/{1}/{2}", deviceInfo, System.DateTime.Now.ToString("yyyy年MM月dd号"), System.DateTime.Now.ToString("HH点mm分ss秒"));
            S_CreateFile();
        }

        void S_CreateFile()
        {
            // Called from the constructor with index 0 and from S_AddLog when the entry count
            // moves into the next file.
            fileIndex = msgIndex / maxMsgNumberLimit;
            this._saveFullPath = string.Format("{0}/logList/{1}_{2}.html", prefixPath, fileName, fileIndex);
            this.o_saveFullPath = this._saveFullPath;
            string dir = Path.GetDirectoryName(this._saveFullPath);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("<html>\r\n" +
                            "<title>{0}</title>\r\n" +
                            "<body bgcolor='#222222'>\r\n",
                            deviceInfo);
            // The script hides every font whose colour is #006060, the colour SaveData gives the
            // time and stack-trace line. Clicking any other font toggles the next font after it,
            // showing or hiding that detail line.
            string titleOption = ("<script type='text/javascript'>\r\n" +
           "  window.onload = function(){\r\n" +
           "        var fonts = document.getElementsByTagName('font');\r\n" +
           "        for (var i = 0, j = fonts.length; i < j; i++) {\r\n" +
           "            if (fonts[i].color == '#006060') {\r\n" +
           "                fonts[i].style.display = 'none';\r\n" +
           "                var br = fonts[i].nextElementSibling;\r\n" +
           "                if (br.nodeName != 'br') br.style.display = 'none';\r\n" +
           "            } else {\r\n" +
           "                fonts[i].onclick = function(){\r\n" +
           "                    var next = this.nextElementSibling;\r\n" +
           "                    if (next.nodeName != 'font') next = next.nextElementSibling;\r\n" +
           "                    if (next.style.display == 'none')\r\n" +
           "                        next.style.display = 'block';\r\n" +
           "                    else\r\n" +
           "                        next.style.display = 'none';\r\n" +
           "                }\r\n" +
           "            }\r\n" +
           "        }\r\n" +
           "    }\r\n" +
           "</script> \r\n");
            sb.Append(titleOption);
            sb.AppendFormat("<font size = '3' color = '#00bb88' > {0} </font><br/>\r\n", fileName);
            sb.AppendFormat("<br/>");

            // WriteAllText replaces any existing file at this path; SaveData appends to it later.
            File.WriteAllText(this._saveFullPath, sb.ToString(), Encoding.UTF8);
        }

        public void S_AddLog(byte type, string tag, string currentTime, string condition, string stackTrace)
        {
            // msgIndex is post-incremented, so the check sees the count including this entry:
            // adding entry 2999 makes msgIndex 3000, 3000 / 3000 is 1, and file _1 is created.
            m_Log log = new m_Log() { msgType = type, msgIndex = msgIndex++, log = condition, stackTrace = stackTrace, time = currentTime ?? "" };
            if (fileIndex != msgIndex / maxMsgNumberLimit)
            {
                S_CreateFile();
            }
            // Entries still buffered when the file changes are written to the new file, because
            // SaveData uses the path current at flush time.
            logList.Add(log);
            // Flushes on the 301st buffered entry; fewer entries stay in memory until S_SaveData
            // or S_Clear.
            if (logList.Count > 300)
            {
                SaveData();
            }
        }

        public static void S_SaveData()
        {
            for (int i = 0; i < o_localLogs.Count; i++)
            {
                o_localLogs[i].SaveData();
                Console.WriteLine("log保存成功: {0}", o_localLogs[i].o_saveFullPath);
            }
        }

        public void S_Clear()
        {
            SaveData();
            o_localLogs.Remove(this);
        }
        void SaveData()
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < logList.Count; i++)
            {
                var log = logList[i].log;
                string colorStr = null;
                // S_GetLogColor strips a leading colour prefix made by S_SetLogColor; a colour
                // found there overrides the per-type default below.
                log = log.S_GetLogColor(out colorStr);
                // The text is HTML-encoded before newlines become breaks with four en-space
                // indents, so the inserted markup is not escaped.
                log = WebUtility.HtmlEncode(log).Replace("\n", "<br>&ensp;&ensp;&ensp;&ensp;");

                // Types 0 to 4 each have a default colour, and types 0, 2 and 4 also a background.
                // Any other type writes no message line, only the detail line.
                switch (logList[i].msgType)
                {
                    case 0:
                        if(colorStr==null)colorStr = "990022";
                        sb.AppendFormat(
                            "	<font size = '1' color = '#{0}' style='background-color:#220000' > {1}>-  {2}</font><br/>\r\n",
                            colorStr, logList[i].msgIndex, log);
                        break;
                    case 1:
                        if (colorStr == null) colorStr = "9999bb";
                        sb.AppendFormat(
                          "	<font size = '1' color = '#{0}' > {1}>-  {2}</font><br/>\r\n",
                          colorStr, logList[i].msgIndex, log);
                        break;
                    case 2:
                        if (colorStr == null) colorStr = "999900";
                        sb.AppendFormat(
                          "	<font size = '1' color = '#{0}' style='background-color:#444400' > {1}>-  {2}</font><br/>\r\n",
                          colorStr, logList[i].msgIndex, log);
                        break;
                    case 3:
                        if (colorStr == null) colorStr = "609940";
                        sb.AppendFormat(
                          "	<font size = '1' color = '#{0}' > {1}>-  {2}</font><br/>\r\n",
                          colorStr, logList[i].msgIndex, log);
                        break;
                    case 4:
                        if (colorStr == null) colorStr = "ff00ff";
                        sb.AppendFormat(
                          "	<font size = '1' color = '#{0}' style='background-color:#880088' > {1}>-  {2}</font><br/>\r\n",
                         colorStr, logList[i].msgIndex, log);
                        break;
                }
                sb.AppendFormat(
                                 "	<font size = '1' color = '#006060' > {0}===>{1}</font><br/>\r\n",
                                 WebUtility.HtmlEncode(logList[i].time), WebUtility.HtmlEncode(logList[i].stackTrace).Replace("\n", "<br>"));
            }
            // Opened in append mode, so each batch follows the header and the earlier batches.
            using (var writer = new StreamWriter(_saveFullPath, true))
            {
                writer.Write(sb.ToString());
            }
            logList.Clear();
        }
    }
}
