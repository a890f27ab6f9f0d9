/*
 * Downloads one URL on a background thread into savePath/<name>.tmp and resumes from that file's
 * length with an HTTP range request. It renames the file to savePath/<name> once the expected byte
 * count is reached. Other threads follow progress through the public state field (0 not started, 1
 * running, 2 done, -2 gave up) and the getters. Connection and read failures go through
 * ReDownload, which waits and reruns Download on the same thread.
 */
using System.IO;

using System.Net;

using System;

using System.Net.Security;

using System.Security.Cryptography.X509Certificates;

using System.Threading;

using UnityEngine;

public class DownLoadBigFile 
{
    // 下载文件路径
    private string fileURL;
	// 下载路径
	public string saveFile;
	// 临时文件路径
	private string tmpFileName;

    /// <summary>
    /// Bytes on disk plus bytes received; written on the download thread and read by getProcess and
    /// getCurrentLength.
    /// </summary>
    private long currentLength;
    // 文件大小
    private long fileLength;

    // 下载状态 0: 未开始  1:下载中 2:完成 -2:网络连接失败
    public int state;

    // 下载线程
    public Thread downloadThread;

    private static int blockSize = 1024 * 1024;

    private int requestCount;
    private DateTime time0;

    public DownLoadBigFile(string fileURL, string savePath)
    {
        this.fileURL = fileURL;
		string fileName = Path.GetFileName(fileURL);
		saveFile = savePath + "/" + fileName;
		tmpFileName = savePath + "/" + fileName + ".tmp";
        state = 0;
		Debug.Log("开始下载文件.fileName == " + fileName + "   .saveFile == " + saveFile + "    .tmpFileName == " + tmpFileName);
    }

    // 开始下载
    public void start(System.Action callback = null)
    {
        // Once Download has set state to 1, 2 or -2, start throws.
        if (state != 0)
        {
            throw new Exception("state must be 0, state=" + state);
        }

        // File.Move at the end fails if the target exists, so an old final file is removed first.
        if (File.Exists(saveFile))
        {
            File.Delete(saveFile);
        }

        downloadThread = new Thread(Download);
        downloadThread.Start();
        Debug.Log("Start download " + fileURL + " saveTo " + saveFile);

		Singleton<DownloadMgr>.Instance.Show();
    }
    private void Download()
    {
        Debug.Log("Start Download 111111111 ");
        FileStream localFileStream = null;
        // 请求服务器上面的文件资源
        HttpWebResponse response = null;
        HttpWebRequest httpWebRequest = null;
        try
        {
            if (fileURL.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                // This callback is process-wide and accepts a certificate only when there are no
                // SSL policy errors.
                ServicePointManager.ServerCertificateValidationCallback =
                                new RemoteCertificateValidationCallback(CheckValidationResult);
                httpWebRequest = WebRequest.Create(fileURL) as HttpWebRequest;
                httpWebRequest.ProtocolVersion = HttpVersion.Version11;
            }
            else
            {
                httpWebRequest = WebRequest.Create(fileURL) as HttpWebRequest;
            }
            // 创建请求
            httpWebRequest.Method = "GET";

            // 如果不使用长连接可能会出现httpWebRequest.GetResponse()报错：基础连接已经关闭: 服务器超时
            httpWebRequest.KeepAlive = true;
        }
        catch
        {
            Debug.LogErrorFormat("网络不行.下载请求失败._____{0}", fileURL);
            return;
        }
        // Resume: the bytes already on disk are kept and the server is asked for the rest, e.g.
        // 3145728 bytes on disk sends Range: bytes=3145728-.
        if (File.Exists(tmpFileName))
        {
            localFileStream = File.OpenWrite(tmpFileName);
            currentLength = localFileStream.Length;
            // OpenWrite leaves the position at 0, so seeking forward by the length makes new
            // writes follow the existing bytes.
            localFileStream.Seek(currentLength, SeekOrigin.Current);

            if (httpWebRequest != null) { 
                httpWebRequest.AddRange((int)currentLength);
            } else {
                SLog.error("http create error");
            }
        }
        else
        {
            localFileStream = new FileStream(tmpFileName, FileMode.Create, FileAccess.Write);
            currentLength = 0;
        }
        state = 1;
        try
        {
            response = (HttpWebResponse)httpWebRequest.GetResponse();
        }
        catch (Exception)
        {
            Debug.LogError("currentLength=" + currentLength);
            if (response != null)
            {
                response.Close();
            }
            if (httpWebRequest != null)
            {
                httpWebRequest.Abort();
            }
            localFileStream.Close();
            ReDownload();
            return;
        }
        // A range response reports only the remaining bytes, so the total adds what is on disk: a
        // 10 MiB file with 3 MiB saved reports 7 MiB, giving 10 MiB.
        fileLength = response.ContentLength + currentLength;
        // 文件流
        Stream responseStream = response.GetResponseStream();
        while (currentLength < fileLength)
        {
            try
            {
                byte[] buffer = new byte[blockSize];
                if (responseStream.CanRead)
                {
                    int length = responseStream.Read(buffer, 0, buffer.Length);
                    if (length > 0)
                    {
                        currentLength += length;
                        localFileStream.Write(buffer, 0, length);
                    }
                    else
                    {
                        // Read returning 0 before fileLength means the stream ended early;
                        // throwing sends control to the retry path below.
                        throw new IOException("connection closed before the end of the file");
                    }
                }
                else
                {
                    break;
                }
            }
            catch (Exception)
            {
                Debug.LogErrorFormat("网络不行.下载请求失败._____{0}", fileURL);
                response.Close();
                responseStream.Close();
                localFileStream.Close();
                if (httpWebRequest != null)
                {
                    httpWebRequest.Abort();
                }

                ReDownload();
                return;
            }
            Thread.Sleep(1);
        }
        response.Close();
        if (httpWebRequest != null)
        {
            httpWebRequest.Abort();
        }
        responseStream.Close();
        localFileStream.Close();

        // Reached only after the read loop exits, so a .tmp file left by a failed run can be
        // resumed by a later run.
        File.Move(tmpFileName, saveFile);

        state = 2;
    }

    private bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        return sslPolicyErrors == SslPolicyErrors.None;
    }

    private void ReDownload()
    {
        // Counts retries in 15-second windows: the first call resets because time0 starts at
        // DateTime.MinValue, and a sixteenth failure inside one window sets state to -2 and stops.
        if ((DateTime.Now - time0).TotalSeconds > 15.0f) {
            time0 = DateTime.Now;
            requestCount = 0;
        }
        
        requestCount++;

        if (requestCount > 15)
        {
            state = -2;
            return;
        }

        Thread.Sleep(500);
        // The new Download call reopens the .tmp file and resumes from its length.
        Download();
    }

    public float getProcess()
    {
        if (fileLength > 0)
        {
            // Fraction in 0..1, e.g. 3 MiB of 10 MiB gives 0.3; it stays 0 until a response has
            // set fileLength.
            return Mathf.Clamp((float)currentLength / fileLength, 0, 1);
        }
        return 0;
    }

    public long getCurrentLength()
    {
        return currentLength;
    }

    public long GetLength()
    {
        return fileLength;
    }

}
