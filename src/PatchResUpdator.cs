/*
 * Brings requested patch files up to date in two coroutine phases that share static state.
 * CheckUpdate fetches the platform's patch list, compares each requested name's checksum with the
 * local record and queues the ones that differ. DoDownload then fetches the queued files, verifies
 * them and writes them under patches/res/. updateStatus reports each phase: 0 while running, 100
 * on success, and a negative code with errorMsg on failure. A caller must wait for 100 from
 * CheckUpdate before DoDownload, since the queue is filled there. Each request falls back once to
 * downloadUrl_2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine.Networking;
using System.Text;
using System.Linq;
using DaVikingCode.AssetPacker;

public class PatchResUpdator {
	/// <summary>
	/// Negative codes: -1 for the initial value, a failed list request with error text, a failed
	/// file write or a failed atlas load; -2 for a checksum mismatch; -3 for a download error with
	/// text; -4 for a request that ended with no error text; -5 when the version file could not be
	/// saved.
	/// </summary>
	public static int updateStatus = -1;
	private static Dictionary<string, string> localVersions = new Dictionary<string, string>();
	/// <summary>
	/// Kept in step with downloadm5dFiles, so index i of both lists gives a file name and its
	/// expected checksum.
	/// </summary>
	private static List<string> downloadFiles = new List<string>();
	private static List<string> downloadm5dFiles = new List<string>();
	private static char[] splitChar = { '|' };
	private static char[] retSplitChar = { '\n' };
	/// <summary>
	/// Sum of the lengths that the remote list declares for queued files. downloadSize instead adds
	/// the byte counts actually received.
	/// </summary>
	public static int sumSize = 0;
	public static int downloadSize = 0;
	public static string downloadUrl_1,downloadUrl_2;
	public static string errorMsg = "";
	/// <summary>
	/// Every name requested in CheckUpdate, whether or not it was queued; loadAtlas hands the whole
	/// list on.
	/// </summary>
	private static List<string> needLoadAtlas = new List<string>();

	// 初始化参数
	public static void init() {
		updateStatus = 0;
		localVersions.Clear();
		downloadFiles.Clear();
		downloadm5dFiles.Clear();
		sumSize = 0;
		downloadSize = 0;
	}

	// 加载本地版本号
	public static void loadVersion() {
		string filePath = AssetFileManager.downloadPath + "patches/patches.txt";
		if (File.Exists(filePath)) {
			localVersions.Clear();
			try {
				// Each line is name|checksum. A line without '|' or a repeated name throws, which
				// is caught and logged, so entries read before that line stay and the rest are
				// dropped.
				string[] values = File.ReadAllText(filePath).Replace("\r", "").Split(retSplitChar);
				for (int i = 0; i < values.Length; i++) {
					if (values[i].Length > 0) {
						string[] strs = values[i].Split(splitChar);
						string fileName = strs[0];
						string m5d = strs[1];
						localVersions.Add(fileName, m5d);
					}
				}
			} catch (Exception e) {
				Debug.Log(e);
			}
		}
	}

	// 保存版本信息
	public static void saveVersion() {
		StringBuilder sb = new StringBuilder();
		foreach (string key in localVersions.Keys) {
			// Rewrites the whole record in the name|checksum form that loadVersion reads, so
			// entries for files outside this update are kept.
			sb.Append(key).Append("|").AppendLine(localVersions[key]);
		}
		string dir = AssetFileManager.downloadPath + "patches/";
		if (!Directory.Exists(dir)) {
			Directory.CreateDirectory(dir);
		}
		File.WriteAllText(dir + "patches.txt", sb.ToString());
	}

	// 检测更新(查询需要下载的文件)
	public static void CheckUpdate(string patchNames) {
		GameMain.instance.StartCoroutine(CheckUpdate2(patchNames, downloadUrl_1, 0));
	}

	private static IEnumerator CheckUpdate2(string patchNames, string downloadUrl, int retryCount) {
		// The first call passes retryCount 0 and keeps downloadUrl_1. The retry passes 1 and
		// switches to downloadUrl_2 when it is set, otherwise it tries downloadUrl_1 again.
		if (retryCount > 0 && !string.IsNullOrEmpty(downloadUrl_2)) {
			downloadUrl = downloadUrl_2;
		}
		updateStatus = 0;
		errorMsg = "";
		needLoadAtlas.Clear();
		// 没有补丁名, 则返回0
		if (string.IsNullOrEmpty(patchNames)) {
			updateStatus = 100;
			yield break;
		}

		string glutUrl = downloadUrl + GameConfig.Platform + "/patch_" + GameConfig.Platform + ".txt";
		if (GameConfig.DebugMode) {
			Debug.Log("patch url=" + glutUrl);
		}
		using (UnityWebRequest glutreq = UnityWebRequest.Get(glutUrl)) {
			yield return glutreq.SendWebRequest();
			if (glutreq.isDone && glutreq.downloadHandler.isDone && string.IsNullOrEmpty(glutreq.error)) {
				// State is reset only after the list arrives, so a failed check leaves the
				// previous queue in place.
				init();
				loadVersion();
				HashSet<string> pNames = new HashSet<string>();
				// patchNames holds one entry per line, and only the text before the first '|' is
				// used as the name.
				string[] pStrs = patchNames.Split(retSplitChar);
				foreach (string pp in pStrs) {
					string np = pp.Split(splitChar)[0];
					pNames.Add(np);
					needLoadAtlas.Add(np);
				}
				// Remote lines are name|checksum|length. Example: with local record a|x, the line
				// a|y|500 queues a and adds 500 to sumSize, while a|x|500 is skipped as current.
				string[] values = glutreq.downloadHandler.text.Split(retSplitChar);
				for (int i = 0; i < values.Length; i++) {
					if (values[i].Length > 0) {
						string[] strs = values[i].Split(splitChar);
						string fileName = strs[0];
						string newM5d = strs[1];
						int fileLength = int.Parse(strs[2]);
						if (!pNames.Contains(fileName)) {
							continue;
						}
						if (localVersions.ContainsKey(fileName)) {
							string m5d = localVersions[fileName];
							if (newM5d != m5d) {
								sumSize += fileLength;

								downloadFiles.Add(fileName);
								downloadm5dFiles.Add(newM5d);
							}
						} else {
							sumSize += fileLength;

							downloadFiles.Add(fileName);
							downloadm5dFiles.Add(newM5d);
						}
					}
				}
				updateStatus = 100;
			} else {
				if (retryCount == 0) {
					// Yielding the nested coroutine makes this one finish only after the second
					// attempt has set updateStatus.
					yield return CheckUpdate2(patchNames, downloadUrl, 1);
				} else {
					if (!string.IsNullOrEmpty(glutreq.error)) {
						updateStatus = -1;
						errorMsg = string.Format(GameConfig.getScriptText("DOWNLOAD_FILE_FAIL") + downloadUrl + ", status=" + updateStatus);
					} else {
						updateStatus = -4;
						errorMsg = string.Format(GameConfig.getScriptText("DOWNLOAD_FILE_FAIL") + downloadUrl + ", status=" + updateStatus);
					}
					yield break;
				}
			}
		}
	}

	// 下载文件
	public static void DoDownload() {
		GameMain.instance.StartCoroutine(DoDownload2(downloadUrl_1));
	}

	private static IEnumerator DoDownload2(string downloadUrl) {
		updateStatus = 0;
		errorMsg = "";
		// An empty queue, as after a check that found everything current, ends at 100 without any
		// request.
		if (downloadFiles.Count == 0) {
			updateStatus = 100;
			yield break;
		}
		// 将文件保存到本地文件
		for (int i = 0; i < downloadFiles.Count; i++) {
			string name = downloadFiles[i];
			string url = downloadUrl + GameConfig.Platform + "/res/" + name + ".unz";
			if (GameConfig.DebugMode) {
				Debug.Log("patch fileUrl=" + url);
			}

			using (UnityWebRequest req = UnityWebRequest.Get(url)) {
			yield return req.SendWebRequest();
			if (req.isDone && req.downloadHandler.isDone && string.IsNullOrEmpty(req.error)) {
				byte[] data = req.downloadHandler.data;
				// 比较md5
				string nm5d = Util.md5(data);
				string o5d = downloadm5dFiles[i];
				// A null expected checksum skips the check. On a mismatch the loop stops and
				// patches.txt is not rewritten, though files already written in this run stay on
				// disk.
				if (o5d != null && o5d != nm5d) {
					updateStatus = -2;
					errorMsg = GameConfig.getScriptText("FILE_VERIFY_FAIL") + " name=" + name + " MD5=" + o5d + "/" + nm5d;
					yield break;
				} else {
					downloadSize += data.Length;

					string dir = AssetFileManager.downloadPath + "patches/res/";
					if (!Directory.Exists(dir)) {
						Directory.CreateDirectory(dir);
					}
					string filePath = dir + name + ".unz";
					try {
						File.WriteAllBytes(filePath, data);
						// The in-memory record changes only after the file is written, so a failed
						// write keeps the old checksum for that name.
						localVersions[name] = nm5d;
					} catch (Exception) {
						updateStatus = -1;
						errorMsg = string.Format(GameConfig.getScriptText("SAVE_FILE_FAIL"), filePath, data.Length);
						// break leaves the for loop, and the non-zero status then skips
						// saveVersion below.
						break;
					}
				}
			} else {
				// On the first failed request the same index is retried on downloadUrl_2, and all
				// later files use that host too. A second failure ends the run.
				if (downloadUrl != downloadUrl_2 && !string.IsNullOrEmpty(downloadUrl_2)) {
					downloadUrl = downloadUrl_2;
					i--;
					continue;
				}
				if (!string.IsNullOrEmpty(req.error)) {
					updateStatus = -3;
					errorMsg = req.error;
				} else {
					updateStatus = -4;
					errorMsg = "";
				}
				yield break;
			}
			}
		}
		// Still 0 only when every queued file was fetched, verified and written.
		if (updateStatus == 0) {
			try {
				saveVersion();
				updateStatus = 100;
			} catch (Exception e)
			{
                Debug.LogError(e);
				updateStatus = -5;
				errorMsg = string.Format(GameConfig.getScriptText("SAVE_FILE_FAIL"), "patchversion", 0);
				yield break;
			}
		}
	}

	public static PatchAtlas patchAtlas;
	// 加载补丁图集
	public static void loadAtlas() {
		updateStatus = 0;
		errorMsg = "";
		if (needLoadAtlas.Count > 0) {
			// complete sets the final status once PatchAtlas reports back with null for success or
			// with an error message.
			GameMain.instance.StartCoroutine(PatchAtlas.loadAtlas(needLoadAtlas, complete));
		} else {
			updateStatus = 100;
		}
	}

	private static void complete(string errMsg) {
		if (errMsg == null) {
			updateStatus = 100;
			errorMsg = "";
		} else {
			updateStatus = -1;
			errorMsg = errMsg;
		}
	}
}
