using System;
using System.Collections;
using System.IO;
using LuaInterface;
using System.Collections.Generic;
#if UNITY_5 || UNITY_2017_1_OR_NEWER

using UnityEngine.Networking;
#endif

using UnityEngine;

public class AssetBundleUpdator
{
	public static string updateErrorMessage;
	static int updateTotalSize;
	public static string optUrl_1;
	public static string optUrl_2;

	public static int updateStatus = -1;
	public static string downloadURL = null;
	public static string altDownloadURL = null;
	public static string downloadProjectName = null;
	public static string downloadModel = null;
	public static string serverUpdateTime = null;

	static string[] ops = null;
	static string[] opPaths = null;
	static string[] opMd5s = null;
	static string[] opUrls = null;
	static int[] opSizes = null;
	static string[] opFileMd5s = null;

	static ArrayList pendingChanges = new ArrayList();
	static ArrayList pendingChangeFiles = new ArrayList();
	static ArrayList pendingChangeDatas = new ArrayList();
	static int totalChanges = 0;

	protected static byte[]  GetVersionsData()
	{
		MemoryStream ms = new MemoryStream(300000);
		MyBinaryWriter stream = new MyBinaryWriter(ms);
		stream.Write ('B');
		stream.Write ('I');
		stream.Write ('N');
		stream.Write ('D');
		stream.WriteInt (AssetFileManager.versionsTable.Count);
		foreach(string k in AssetFileManager.versionsTable.Keys)
		{
			stream.WriteUTF(k);
			stream.WriteUTF((string)AssetFileManager.versionsTable[k]);
		}
		
		stream.Close ();
		
		return ms.ToArray ();
	}

	public static void SaveVersions()
	{
		File.WriteAllBytes(AssetFileManager.downloadPath + "versions.xml", GetVersionsData());
	}

	protected static IEnumerator SaveVersionsAsync()
	{
		string path = AssetFileManager.downloadPath + "versions.xml";
		byte[] data = GetVersionsData();
		bool[] result = new bool[1];
		yield return GameMain.instance.StartCoroutine(AsyncUtil.SaveFileAsync(path, data, result));
	}
	
	protected static void LoadPendingChanges()
	{
		pendingChanges.Clear();
		pendingChangeFiles.Clear();
		pendingChangeDatas.Clear();
		
		byte[] data = AssetFileManager.LoadDownloadFile("pending_changes");
		
		if(data == null) return;
		
		MyBinaryReader stream = new MyBinaryReader(new MemoryStream(data));
		
		int count = stream.readInt();
		
		for(int i = 0; i < count; i++)
		{
			pendingChanges.Add(stream.readUTF());
			pendingChangeFiles.Add(stream.readUTF());
			pendingChangeDatas.Add(stream.readUTF());
		}
		
		stream.Close ();
	}
	
	protected static void SavePendingChanges()
	{
		MemoryStream ms = new MemoryStream(30000);
		MyBinaryWriter stream = new MyBinaryWriter(ms);
		
		stream.WriteInt(pendingChanges.Count);
		
		for(int i = 0; i < pendingChanges.Count; i++)
		{
			stream.WriteUTF((string)pendingChanges[i]);
			stream.WriteUTF((string)pendingChangeFiles[i]);
			stream.WriteUTF((string)pendingChangeDatas[i]);
		}
		
		stream.Close ();
		
		File.WriteAllBytes(AssetFileManager.downloadPath + "pending_changes", ms.ToArray ());
	}

	static HashSet<string> downloadingAssetBundles = new HashSet<string>();

	private static bool IsInsideDownloadPath(string relPath)
	{
		try
		{
			string baseDir = string.IsNullOrEmpty(AssetFileManager.downloadPath) ? "." : AssetFileManager.downloadPath;
			string root = Path.GetFullPath(baseDir);
			if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
				root += Path.DirectorySeparatorChar;
			string full = Path.GetFullPath(AssetFileManager.downloadPath + relPath);
			return full.StartsWith(root, StringComparison.Ordinal);
		}
		catch (Exception)
		{
			return false;
		}
	}

	static int MAX_DOWNLOAD_REQUEST = 5; // 最大下载请求数

	public static IEnumerator DownloadRemoteAssetBundle(string name, object[] output)
	{
		// 已经在下载中？
		if (downloadingAssetBundles.Contains(name))
		{
			// 等待下载结
			while(downloadingAssetBundles.Contains(name))
				yield return new WaitForSeconds(0.2f);
			if (File.Exists(AssetFileManager.downloadPath + name))
				output[0] = name;
			yield break;
		}

		if (!IsInsideDownloadPath(name))
		{
			SLog.info("download fail: invalid path " + name);
			yield break;
		}

		downloadingAssetBundles.Add(name);

		string url = downloadURL + downloadProjectName + "/" + downloadModel + "/" + name;
		SLog.info("Try download " + url);
		byte[] data = null;
		using(var downReq = UnityWebRequest.Get(url))
		{
			yield return downReq.SendWebRequest();

			if (!downReq.isDone || !downReq.downloadHandler.isDone || !string.IsNullOrEmpty(downReq.error))
			{
				url = altDownloadURL + downloadProjectName + "/" + downloadModel + "/" + name;
				using(var downReq2 = UnityWebRequest.Get(url))
				{
					yield return downReq2.SendWebRequest();
					if (!downReq2.isDone || !downReq2.downloadHandler.isDone || !string.IsNullOrEmpty(downReq2.error))
					{
						SLog.info("download fail: " + url);
						if (downloadingAssetBundles.Contains(name))
							downloadingAssetBundles.Remove(name);
						yield break;
					}
					data = downReq2.downloadHandler.data;
				}
			}
			else
			{
				data = downReq.downloadHandler.data;
			}
		}

		if (data == null)
			yield break;

		bool[] saveResult = new bool[1];
		yield return GameMain.instance.StartCoroutine(doFileUpdateAsync(name, data, saveResult));
		if (!saveResult[0])
		{
			SLog.info("save fail: " + url);
			if (downloadingAssetBundles.Contains(name))
				downloadingAssetBundles.Remove(name);
			yield break;
		}

		if(name.EndsWith(".dat"))
			AssetFileManager.versionsTable[name] = SimpleMD5.md5(data);
		else
		{
			string[] md5tmp = new string[1];
			yield return GameMain.instance.StartCoroutine(AsyncUtil.MD5FileAsync(AssetFileManager.downloadPath + name, md5tmp));
			string md5 = md5tmp[0];
			if (md5 == null)
				md5 = Util.md5file(AssetFileManager.downloadPath + name);
			AssetFileManager.versionsTable[name] = md5;
		}

		versionChangeCount ++;
		if (versionChangeCount >= 50)
		{
			versionChangeCount = 0;
			yield return GameMain.instance.StartCoroutine(SaveVersionsAsync());
		}
		else
			GameMain.instance.StartCoroutine(CheckSaveVersions());

		output[0] = name;
		if (downloadingAssetBundles.Contains(name))
			downloadingAssetBundles.Remove(name);
		SLog.info("Download ok: " + AssetFileManager.downloadPath + name);
	}

	static IEnumerator CheckSaveVersions()
	{
		yield return new WaitForSeconds(10);
		if (versionChangeCount > 0)
		{
			versionChangeCount = 0;
			yield return GameMain.instance.StartCoroutine(SaveVersionsAsync());
		}
	}

	//异步检查
	public static void CheckUpdateAsync2(string url, string url2, string projectName, string model)
	{
		GameMain.instance.StartCoroutine(CheckUpdate(url, url2, 0, projectName, model, null,  new bool[1]));
	}

	public static void CheckUpdateAsync(string url, string url2, string projectName, string model, LuaFunction callback)
	{
		GameMain.instance.StartCoroutine(CheckUpdate(url, url2, 0, projectName, model, callback, new bool[1]));	
	}
	
	[NoToLuaAttribute]
	//上层更新检查
	public static IEnumerator CheckUpdate(string url, string url2, int retryCount, string projectName, string model, LuaFunction callback, bool[] ret){
		updateErrorMessage = GameConfig.getScriptText("UPDATE_FAIL");
		
		downloadProjectName = projectName;
		downloadModel = model;
		updateStatus = 0;

		downloadURL = url;
		altDownloadURL = url2;

		serverUpdateTime = null;
		
		ops = null;
		opPaths = null;
		opMd5s = null;
		opUrls = null;
		opSizes = null;
		opFileMd5s = null;

		updateTotalSize = 0;
		updateFinishSize = 0;
		
		pendingChanges.Clear();
		pendingChangeFiles.Clear();
		pendingChangeDatas.Clear();
		totalChanges = 0;
		versionChangeCount = 0;

		downloadingAssetBundles.Clear();

		string glUrl = url;
		if (retryCount > 0)
			glUrl = url2;

		if (string.IsNullOrEmpty(glUrl))
			yield break;

		glUrl = glUrl + projectName + "/" + model + "/versions.xml";
		using (UnityWebRequest glutreq = UnityWebRequest.Get(glUrl))
		{
			yield return glutreq.SendWebRequest();
			
			if(glutreq.isDone && glutreq.downloadHandler.isDone && string.IsNullOrEmpty(glutreq.error))
			{
				byte[] data = glutreq.downloadHandler.data;
				if (AssetFileManager.IsPIPLZ(data))
					data = LZMA.Decompress(data);
				MyBinaryReader stream = new MyBinaryReader(new MemoryStream(data));
				
				stream.readInt();
				
				int count = stream.readInt();
				Hashtable oldHashtable = AssetFileManager.versionsTable;
				
				HashSet<string> newFiles = new HashSet<string>();
				
				List<string> ops = new List<string>();
				List<string> opUrls = new List<string>();
				List<string> opPaths = new List<string>();
				List<string> opMd5s = new List<string>();
				List<int> opSizes = new List<int>();
				for(int i = 0; i < count; i ++){
					string path = stream.readUTF();
					string md5 = stream.readUTF();
					int size = stream.readInt();
					if(path == "versions.xml") continue;
					newFiles.Add(path);
					string oldmd5 = oldHashtable[path] as string;

					if (md5 != oldmd5)
					{
						opPaths.Add(path);
						opMd5s.Add(md5);
						opSizes.Add(size);

						updateTotalSize += size;
						ops.Add("update");
					}
				}
				
				foreach(string path in oldHashtable.Keys)
				{
					if(!newFiles.Contains(path))
					{
						opPaths.Add(path);
						opMd5s.Add("");
						opSizes.Add(0);

						ops.Add("delete");
					}
				}

				stream.Dispose();

				AssetBundleUpdator.opPaths = opPaths.ToArray();
				AssetBundleUpdator.opMd5s = opMd5s.ToArray();
				AssetBundleUpdator.opSizes = opSizes.ToArray();
				AssetBundleUpdator.ops = ops.ToArray();

				AssetBundleUpdator.opUrls = opUrls.ToArray();
				
				ret[0] = true;
				updateStatus = 1; //有更新
				
				if(callback != null){
					callback.Call();
				} else if(LuaScriptMgr.LuaSendEvent != null){
					LuaScriptMgr.SendEventToLua(EventCode.EVENT_CHECK_UPDATE_CALLBACK, "ok");
				}
			}else{

				if (retryCount == 0 && !string.IsNullOrEmpty(url2))
				{
					yield return CheckUpdate(url, url2, 1, projectName, model, callback, ret);
					yield break;
				}

				if (!string.IsNullOrEmpty(glutreq.error))
				{
					updateStatus = -2;
					SLog.error("Get server update time failed: " + glutreq.error + " " + updateStatus);
					updateErrorMessage = GameConfig.getScriptText("UPDATE_TIME_CHECK_ERROR") + glutreq.error + " / " + url;
					if(callback != null){
						callback.Call();
					} else if(LuaScriptMgr.LuaSendEvent != null){
						LuaScriptMgr.SendEventToLua(EventCode.EVENT_CHECK_UPDATE_CALLBACK, updateErrorMessage);
					}
				}
				else if (!glutreq.isDone)
				{
					updateStatus = -3;
					SLog.error("Get server update time failed: unknown error " + updateStatus);
					updateErrorMessage = GameConfig.getScriptText("UPDATE_TIME_CHECK_ERROR") + GameConfig.getScriptText("CONNECT_TIMEOUT") + "/" + url;
					if(callback != null){
						callback.Call();
					} else if(LuaScriptMgr.LuaSendEvent != null){
						LuaScriptMgr.SendEventToLua(EventCode.EVENT_CHECK_UPDATE_CALLBACK, updateErrorMessage);
					}
				}
				else
				{
					updateStatus = -4;
					SLog.error("Get server update: unknown error " + updateStatus);
					updateErrorMessage = GameConfig.getScriptText("UPDATE_TIME_CHECK_ERROR") + GameConfig.getScriptText("CONNECT_TIMEOUT") + "/" + url;
					if(callback != null){
						callback.Call();
					} else if(LuaScriptMgr.LuaSendEvent != null){
						LuaScriptMgr.SendEventToLua(EventCode.EVENT_CHECK_UPDATE_CALLBACK, updateErrorMessage);
					}
				}
			}
		}
	}


	// 获取改动文件个数
	public static int getUpdateCount()
	{
		return ops != null ? ops.Length : 0;
	}

	public static int getUpdateTotalSize()
	{
		return updateTotalSize;
	}

	static int updateFinishSize = 0;
	public static int getUpdateFinishSize()
	{
		return updateFinishSize;
	}

	public static void DoDownloadAsync()
	{
		GameMain.instance.StartCoroutine(DoDownload());
	}

	//下载
	public static IEnumerator DoDownload()
	{
		updateStatus = 0;
		bool[] ret = new bool[1];
		if (ops.Length == 0)
			ret[0] = true;

		for(int i = 0; i < ops.Length; i++)
		{
			if (ops[i] == "delete"){
				AssetFileManager.versionsTable.Remove(AssetBundleUpdator.opPaths[i]);
				SLog.info("delete " + AssetBundleUpdator.opPaths[i] + " ok");
				ret[0] = true;
			}
			else
			{
				//如有失败重试
				ret[0] = false;
				yield return DoDownload2(downloadURL, i, 0, ret);
				if(!ret[0]) break;
			}
		}

		if(ret[0])
		{
			AssetFileManager.storeUpdateTime = serverUpdateTime;//如果放在checkupdate，需下完资源再保存
			SaveVersions();
			SLog.info("download over");

			ops = null;
			opPaths = null;
			opMd5s = null;
			opUrls = null;
			opSizes = null;
			opFileMd5s = null;
			
			updateStatus = 1; //下载完毕
		}
	}

	static IEnumerator DoDownload2(string downUrl, int index, int tryCount, bool[] ret)
	{
		string url = downUrl + downloadProjectName + "/" + downloadModel + "/" + opPaths[index];
		if (!IsInsideDownloadPath(opPaths[index]))
		{
			updateStatus = -2;
			SLog.error("download fail, invalid path " + opPaths[index] + " " + updateStatus);
			updateErrorMessage = GameConfig.getScriptText("DOWNLOAD_FILE_FAIL") + opPaths[index];
			yield break;
		}
		using(UnityWebRequest req = UnityWebRequest.Get(url))
		{
			yield return req.SendWebRequest();
			
			if(req.isDone && req.downloadHandler.isDone && string.IsNullOrEmpty(req.error))
			{
				byte[] downData = req.downloadHandler.data;

				string md5 = Util.md5(downData);
				if (!md5.Equals(opMd5s[index]))
				{
					if (tryCount == 0 && altDownloadURL != null && altDownloadURL.Length > 0)
					{
						yield return DoDownload2(altDownloadURL, index, 1, ret);
						yield break;
					}
					else
					{
						updateStatus = -3;
						SLog.error("download verify fail " + updateStatus + " " + GameConfig.getScriptText("FILE_VERIFY_FAIL") + url + ", MD5=" + md5 + "/" + opMd5s[index] + " downData.Length=" + downData.Length);
						updateErrorMessage = GameConfig.getScriptText("FILE_VERIFY_FAIL") + url + "," + updateStatus + ", MD5=" + md5 + "/" + opMd5s[index];

						yield break;
					}
				}

				int oldLen = downData.Length;

				object[] loadResult = new object[1];
				if(AssetFileManager.IsPIPLZ(downData))
				{
					yield return AsyncUtil.LZMADecompressAsync(downData, loadResult);
					downData = (byte[])loadResult[0];
				}
				
				AssetBundleManager.OnFileBeginUpdate(opPaths[index]);
				
				string savePath = AssetFileManager.downloadPath + opPaths[index];
				
				bool saveFileSuccess = false;
				try
				{
					string dir = savePath.Substring(0, savePath.LastIndexOf('/'));
					Directory.CreateDirectory (dir);
					File.WriteAllBytes(savePath, downData);
					saveFileSuccess = true;
				}
				catch(Exception ex)
				{
					Debug.LogError (ex.Message);
				}
				
				if(!saveFileSuccess)
				{
					if (tryCount == 0 && altDownloadURL != null && altDownloadURL.Length > 0)
					{
						yield return DoDownload2(altDownloadURL, index, 1, ret);
						yield break;
					}
					else
					{
						updateStatus = -2;
						updateErrorMessage = string.Format(GameConfig.getScriptText("DOWNLOAD_FILE_FAIL") + "_2", url, downData.Length);
						SLog.error(updateErrorMessage + " " + updateStatus);
						onUpdateFailed(opPaths[index], savePath);
					
						yield break;
					}
				}
				
				yield return 0;
				
				if(!File.Exists(savePath))
				{
					if (tryCount == 0 && altDownloadURL != null && altDownloadURL.Length > 0)
					{
						yield return DoDownload2(altDownloadURL, index, 1, ret);
						yield break;
					}
					else
					{
						updateStatus = -2;
						updateErrorMessage = string.Format(GameConfig.getScriptText("SAVE_FILE_FAIL"), url, downData.Length);
						SLog.error(updateErrorMessage + " " + updateStatus);
						onUpdateFailed(opPaths[index], savePath);
					
						yield break;
					}
				}
				
				AssetFileManager.versionsTable[opPaths[index]] = opMd5s[index];
				SaveVersions();
				
				SLog.info("download over " + url + ", file=" + savePath + ", size=" + downData.Length);
				
				updateFinishSize += oldLen;
				
				yield return AssetBundleManager.OnFileUpdated(opPaths[index]);
				
				ret[0] = true;
			}
			else
			{
				if (tryCount == 0 && altDownloadURL != null && altDownloadURL.Length > 0)
				{
					yield return DoDownload2(altDownloadURL, index, 1, ret);
					if (!ret[0])
						yield break;
				}
				else
				{
					updateStatus = -2;

					string errorMessage = req.error;
					if (string.IsNullOrEmpty(errorMessage))
						errorMessage = "unknown";
					SLog.error("download fail " + url + " " + updateStatus + " " + errorMessage);
					updateErrorMessage = GameConfig.getScriptText("DOWNLOAD_FILE_FAIL") + opPaths[index];
					yield break;
				}
			}
		}
	}

	public static IEnumerator DoApplyChanges()
	{
		updateStatus = 0;
		
		yield return 0;
		
		updateStatus = 1; //下载完毕
	}
	
	protected static void onUpdateFailed(string file, string dataFile)
	{
		AssetFileManager.versionsTable.Remove(file);
		AssetFileManager.storeUpdateTime = "0123456789";
		
		SaveVersions();
		File.Delete(dataFile);
		
		SavePendingChanges();
	}

	public static void DoApplyChangesAsync()
	{
		GameMain.instance.StartCoroutine(DoApplyChanges());
	}

	public static int getPendingChanges()
	{
		return pendingChanges.Count;
	}

	public static int getTotalChanges()
	{
		return totalChanges;
	}

	protected static IEnumerator doFileUpdateAsync(string path, byte[] data, bool[] result)
	{
		string fullPath = AssetFileManager.downloadPath + path;
		if(!AssetFileManager.IsPIPLZ(data))
		{
			yield return GameMain.instance.StartCoroutine(AsyncUtil.SaveFileAsync(fullPath, data, result));
		}
		else
		{
			string tmpPath = fullPath + "____tmp";
			yield return GameMain.instance.StartCoroutine(AsyncUtil.SaveFileAsync(tmpPath, data, result));
			if(!result[0])
				yield break;

			yield return GameMain.instance.StartCoroutine(AsyncUtil.LZMADecompressFileAsync(tmpPath, fullPath, result));

			File.Delete (tmpPath);
		}
	}
	
	protected static IEnumerator doFileUpdateAsync(string path, string contentFile, bool[] result)
	{
		yield return GameMain.instance.StartCoroutine(AsyncUtil.CopyFileAsync(contentFile, AssetFileManager.downloadPath + path, result));
	}
	
	protected static IEnumerator doFilePatchAsync(string path, string patchfile, bool[] result)
	{
		string unzPath = AssetFileManager.downloadPath + path;
		
		if(!File.Exists(unzPath))
		{
			yield return GameMain.instance.StartCoroutine(CopyInnerFileAsync(path));
		}
		
		if(!File.Exists(unzPath))
		{
			result[0] = false;
			yield break;
		}
		
		string tmppath = unzPath + "____tmp";
		yield return GameMain.instance.StartCoroutine(AsyncUtil.PatchFileAsync(unzPath, patchfile, tmppath, result));
		
		if(result[0])
		{
			File.Delete (unzPath);
			
			FileInfo fi = new FileInfo(tmppath);
			fi.MoveTo (unzPath);
		}
	}
	
	protected static IEnumerator CopyInnerFileAsync(string path)
	{
		UnityEngine.Debug.Log("CopyInnerFile: " + path);
		
		string file = AssetFileManager.FindFile(path);
		if(file.StartsWith("jar:file://"))
		{
			int sepPos = file.IndexOf("!");
			string apkPath = file.Substring("jar:file://".Length, sepPos-"jar:file://".Length);
			string innerPath = file.Substring(sepPos+2);
	
			string target = AssetFileManager.downloadPath + path;
			bool[] result = new bool[1];
			yield return GameMain.instance.StartCoroutine(AsyncUtil.CopyFileFromZipAsync(apkPath, innerPath, target, result));
			
			UnityEngine.Debug.Log("CopyInnerFile: " + file + " to " + target + ", result = " + result[0]);
		}
		else
		{
			string target = AssetFileManager.downloadPath + path;
			bool[] result = new bool[1];
			yield return GameMain.instance.StartCoroutine(AsyncUtil.CopyFileAsync(file, target, result));
			
			UnityEngine.Debug.Log("CopyInnerFile: " + file + " to " + target + ", result = " + result[0]);
		}
	}

	static int versionChangeCount = 0;


	public static void doRequestOptionalDesc(string optUrl, string prefix)
	{
		GameMain.instance.StartCoroutine(requestOptionalDesc(optUrl, prefix));
	}

	public static IEnumerator requestOptionalDesc(string optUrl, string prefix, int retryCount = 0)
	{
		if (retryCount > 0 && optUrl_2 != null && optUrl_2.Length > 0)
		{
			optUrl = optUrl_2;
		}

		string url = optUrl + GameConfig.Platform + "/optionalres/__md5.unz";
		if(GameConfig.DebugMode)
			Debug.Log("requestOptionalDesc=" + url);

		using (UnityWebRequest req = UnityWebRequest.Get(url))
		{
			yield return req.SendWebRequest();
			
			if(req.isDone && req.downloadHandler.isDone && string.IsNullOrEmpty(req.error))
			{
				byte[] data = req.downloadHandler.data;
				if(AssetFileManager.IsPIPLZ(data))
					data = LZMA.Decompress(data);
				
				MyBinaryReader r = new MyBinaryReader(new MemoryStream(data));
				int c = r.readInt();
				AssetFileManager.optionalsTable.Clear();
				for(int i=0;i<c;i++){ 
					string file = r.readUTF();
					string prefix1 = prefix + file;
					string prefix2 = prefix1 + ".unz";
					string md5 = r.readUTF();
					
					//在这处理前缀和后缀
					if(AssetFileManager.optionalsTable.ContainsKey(prefix2))
						AssetFileManager.optionalsTable[prefix2] = md5;
					else
					{
						AssetFileManager.optionalsTable.Add(prefix2, md5);

						if (AssetBundleManager.assetTable.ContainsKey(file))
							AssetBundleManager.assetTable.Remove(file);
						if (AssetBundleManager.dependsTable.ContainsKey(prefix1))
							AssetBundleManager.dependsTable.Remove(prefix1);

						AssetBundleManager.assetTable.Add(file, prefix1);
						AssetBundleManager.dependsTable.Add(prefix1, null);
					}
				}
                r.Close();
				LuaScriptMgr.SendEventToLua(EventCode.EVENT_REQUEST_OPT_DESC, "");
			}
			else
			{
				if (retryCount == 0)
					yield return requestOptionalDesc(optUrl, prefix, 1);
				else
					LuaScriptMgr.SendEventToLua(EventCode.EVENT_REQUEST_OPT_DESC, optUrl);
			}
		}
	}
}
