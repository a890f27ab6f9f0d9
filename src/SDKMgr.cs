/*
 * A MonoBehaviour singleton that fronts the platform SDK. Game code calls its wrapper methods,
 * which forward to an SDKBase bridge when one exists, and platform code reports back through its
 * public callback methods. It also runs a full package download with DownLoadBigFile. Update polls
 * that download every frame to feed DownloadMgr's progress bar, restarts it after network errors
 * and hands the finished file to the bridge. A chain of coroutines trades a login code for tokens
 * at the WeChat OAuth web API, checks the tokens, refreshes them if needed and stores the result
 * in GameConfig. Update also reports orientation changes to Lua on Liuhai devices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LuaInterface;
using UnityEngine;
using UnityEngine.Networking;

public class SDKMgr : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so Instance returns null until an SDKMgr has awoken.
	/// </summary>
	private static SDKMgr mInstance;

	/// <summary>
	/// NonSerialized keeps these four fields out of scene and inspector data, so the values
	/// assigned here are the ones used at runtime.
	/// </summary>
	[NonSerialized]
	public string APP_ID = "YOUR_APP_ID";

	[NonSerialized]
	public string AppSecret = "YOUR_APP_SECRET";

	[NonSerialized]
	public string Partnerid = "YOUR_PARTNER_ID";  //商户号

	[NonSerialized]
	public string SIGNKEY = "YOUR_SIGN_KEY";

	/// <summary>
	/// Stays null unless GameConfig.sdk_umeng is set. Every wrapper below checks it, so without it
	/// those calls do nothing.
	/// </summary>
	private SDKBase mSdkApi;

	/// <summary>
	/// Maps permission request codes to handlers that onRequestPermissionsResult runs. No method in
	/// this class adds entries; callers register their own.
	/// </summary>
	public Dictionary<int, Action> onRequestPermissionsResultCallbackDic = new Dictionary<int, Action>();

	/// <summary>
	/// Last recorded screen size, refreshed in Update when either side changes by more than 2
	/// pixels.
	/// </summary>
	private float screen_lastWidth;
	private float Screen_lastHeight;
    private int isLiuhaiDeviceLastRefreshTime;
    /// <summary>
    /// Multicast delegate built up by S_SetCallback and invoked by
    /// SDKForAndroid.UnityCallback.SendMessage with a message type, a name and three strings.
    /// </summary>
    internal Action<int, string, string, string, string> d_callback;

	//是否刘海屏设备
	public bool isLiuhaiDevice;
	//刘海宽度
	public float liuhaiWidth;
	/// <summary>
	/// Set from Screen.safeArea.y in S_GetIOSLiuhai.
	/// </summary>
	public float toolBar;
	/// <summary>
	/// Stored as the integer value of Screen.orientation so Update can detect a change.
	/// </summary>
	public int screenOrientation;


    public static SDKMgr Instance
	{
		get { return mInstance; }
	}

	private void Awake()
	{
        //如果系统中有相同的两个组件SDKMgr ,会删除后实例化 的组件
        CkeckSDKMgr();
		// Duplicates are destroyed first, so this instance takes the singleton slot and Instance
		// points at the SDKMgr that awoke most recently.
		mInstance = this;
		screenOrientation = (int) Screen.orientation;
        // The Android bridge is created only when GameConfig.sdk_umeng is set, and it asks the
        // Java side for the version right away.
        if (GameConfig.sdk_umeng)
        {
            mSdkApi = new SDKForAndroid();
            if (mSdkApi != null)
            {
                mSdkApi.GetVersion();
            }
        }
	}

	/// <summary>
	/// The active package download. Update polls it and clears it once its state reaches 2.
	/// </summary>
	private DownLoadBigFile dbf;

	/// <summary>
	/// 苹果IosSDK.自动调用GetIOSLiuhai
	/// </summary>
	private void S_GetIOSLiuhai()
	{
		try
		{
			//iosSDk
			float calculatedWith = (Screen.width - Screen.safeArea.width) * 0.5f;
			float calculatedHeight = (Screen.height - Screen.safeArea.height) * 0.5f;
			// A safe area that starts to the right of x=0 marks the device as Liuhai. liuhaiWidth
			// takes that left inset and toolBar takes the bottom offset y. For example, a
			// safeArea.x of 44 sets liuhaiWidth to 44.
			if (Screen.safeArea.x > 0.0f)
			{
				isLiuhaiDevice = true;
				liuhaiWidth = Screen.safeArea.x;
				toolBar = Screen.safeArea.y;
			}
			else
			{
				isLiuhaiDevice = false;
			}
		}
		catch (Exception e)
		{
			Debug.Log("mSdkApi IOS init failed" + e);
		}
	}

	void Update()
	{
        // While state is 1, progress goes to DownloadMgr at most once per second of real time,
        // measured against printTime.
        if (dbf != null)
        {
            //等于1说明正在下载
            if (Time.realtimeSinceStartup - printTime > 1 && dbf.state == 1)
            {
                printTime = Time.realtimeSinceStartup;
                DownloadMgr.Instance.SetDownloadApkProgress(dbf.getCurrentLength(), dbf.GetLength(), dbf.getProcess());
            }
            // State 2 means finished. The bar is forced to full, the saved file path goes to the
            // bridge's UpdateGame, and dbf is cleared so this runs only once. The return also
            // skips the screen checks for this frame.
            if (dbf.state == 2)
            {
                DownloadMgr.Instance.SetDownloadApkProgress(dbf.GetLength(), dbf.GetLength(), 1f);
                Debug.LogWarningFormat("下载完成.____.download finished____{0}",updateUrl);
                if (mSdkApi != null)
                {
                    string filePath = dbf.saveFile;
                    mSdkApi.UpdateGame(filePath);
                }

                dbf = null;
                return;
            }
            //如果小于0说明下载有错误,可能是断网了
            else if (dbf.state < 0)
            {
                // A negative state retries only when some network is reachable and at least one
                // second has passed since printTime. UpdateGame resets printTime, so repeated
                // failures retry about once a second.
                if (Application.internetReachability != NetworkReachability.NotReachable && Time.realtimeSinceStartup - printTime > 1)
                {
                    Debug.LogErrorFormat("下载更新软件.download dbf.state < 0");
                    UpdateGame();
                }
            }
        }
		
		// Orientation changes reach Lua only on Liuhai devices; on other devices screenOrientation
		// keeps its Awake value.
		if (isLiuhaiDevice)
		{
            //增加安卓横竖屏切换代码
			if (screenOrientation != (int)Screen.orientation)
			{
				screenOrientation = (int) Screen.orientation;
				LuaScriptMgr.SendEventToLua(SDKMsgDefine.NotchCallBack, screenOrientation);
			}
		}
		// Only records the new size; a change of 2 pixels or less on both sides is ignored.
		if (Math.Abs(screen_lastWidth - Screen.width) > 2 || Math.Abs(Screen_lastHeight - Screen.height) > 2)
		{
			screen_lastWidth = Screen.width;
			Screen_lastHeight = Screen.height;
		}
	}

    public void S_SetCallback(Action<int, string, string, string, string> d_callback)
    {
        // += adds a handler on each call, so registering the same delegate twice makes it run
        // twice per message.
        this.d_callback += d_callback;
    }

    //退出游戏
    void QuitGame()
	{
		Application.Quit();
	}

	//---------------------------------------------------------------------------------------
	// 检验SDKMgr
	//---------------------------------------------------------------------------------------
	private void CkeckSDKMgr()
	{
		// FindObjectsOfType finds only active SDKMgr components. Every other one found is removed
		// with its whole GameObject, and Destroy takes effect at the end of the frame.
		SDKMgr[] listMr = FindObjectsOfType<SDKMgr>();
		for (int i = 0; i < listMr.Length; i++)
		{
			if (listMr[i] != this)
			{
				Destroy(listMr[i].gameObject);
			}
		}
	}

	#region 贪吃蛇原先的SDK-Demo
	//---------------------------------------------------------------------------------------
	// 开始登陆
	//---------------------------------------------------------------------------------------
	public void Login()
	{
        Debug.Log ("Start SDKMgr WeiXin Login");
		if (mSdkApi != null)
		{
			Debug.Log ("Start SDK WeiXin Login");
			mSdkApi.Login();
		}
	}

	//---------------------------------------------------------------------------------------
	// 退出登录
	//---------------------------------------------------------------------------------------
	public void LogOut()
	{ 
	 
			Debug.Log ("Start SDKMgr  LogOut");
			if (mSdkApi != null)
			{
				Debug.Log ("Start SDK  LogOut");
				mSdkApi.LogOut();
			}
    }

	//---------------------------------------------------------------------------------------
	//玩家信息接口
	//---------------------------------------------------------------------------------------
	public void QGRoleInfo(string roleId, string roleLevel, string roleName, string serverName, string vipLevel)
	{
		Debug.Log ("Start SDKMgr  QGRoleInfo");
		if (mSdkApi != null)
		{
			Debug.Log (string.Format("SDKMgr QGRoleInfo  roleId ={0},roleLevel={1},roleName={2},serverName={3},vipLevel={4}",roleId,roleLevel,roleName,serverName,vipLevel));
			mSdkApi.QGRoleInfo(roleId,roleLevel,roleName,serverName,vipLevel);
		}
	}
	//---------------------------------------------------------------------------------------
	//深海奇闻录SDK订单信息接口
	//---------------------------------------------------------------------------------------
	public void QGOrderInfo(string orderSubject, string orderId, string extra_paras, double amount, string callbackUrl, string goodsId)
	{
		Debug.Log ("Start SDKMgr  QGOrderInfo");
		if (mSdkApi != null)
		{
			Debug.Log (string.Format("SDKMgr  QGOrderInfo  orderSubject={0},orderId={1},extra_paras={2},amount={3},callbackUrl={4},goodsId={5}",orderSubject,orderId,extra_paras,amount,callbackUrl,goodsId));
			mSdkApi.QGOrderInfo(orderSubject,orderId,extra_paras,amount,callbackUrl,goodsId);
		}
	}
	//---------------------------------------------------------------------------------------
	//深海奇闻录SDK创建完角色
	//---------------------------------------------------------------------------------------
	public void CreteRoleFinish(string roleId)
	{
		if (mSdkApi != null)
		{			
			mSdkApi.CreteRoleFinish(roleId);
		}
	}
	#endregion

	//---------------------------------------------------------------------------------------
	// 拿到Android包版本
	//---------------------------------------------------------------------------------------
	public void GetVersion()
	{
		if (mSdkApi != null)
		{
			mSdkApi.GetVersion();
		}
	}

	//---------------------------------------------------------------------------------------
	// 是否需要下载完整包
	//---------------------------------------------------------------------------------------
	public void StartUpdateGame(string url)
	{
        // The URL is stored even when it is empty, since UpdateGame and IOSDownload reuse it
        // later; an empty URL starts nothing.
        updateUrl = url;
        if (!string.IsNullOrEmpty(updateUrl))
        {
            UpdateGame();
        }   
	}

    /// <summary>
    /// Set only by StartUpdateGame; used for the download, its retries, the finish log and
    /// IOSDownload.
    /// </summary>
    public string updateUrl;


    /// <summary>
    /// Real time of the last progress report or download start. Update uses it to space both the
    /// progress updates and the error retries.
    /// </summary>
    private float printTime = 0;
    public void UpdateGame()
    {
        if (!string.IsNullOrEmpty(updateUrl))
        {
            // Each call creates a fresh downloader that saves into GameConfig.cachePath and
            // replaces the reference to any earlier one. Update then follows the new object's
            // state.
            dbf = new DownLoadBigFile(updateUrl, GameConfig.cachePath);
            if (dbf != null)
            {
                dbf.start();
                printTime = Time.realtimeSinceStartup;
            }
        }
    }

    public void IOSDownload()
    {
		if (mSdkApi != null)
        {
        	// Hands the remote URL, not a downloaded file, to the bridge's UpdateGame.
        	mSdkApi.UpdateGame(updateUrl);
        }
    }
    
	#region 支付
	//---------------------------------------------------------------------------------------
	// 支付
	//---------------------------------------------------------------------------------------
	public void Pay(string prepayId, string nonceStr, string sign)
	{
		if (mSdkApi != null)
		{
			mSdkApi.Pay(prepayId, nonceStr, sign);
		}
	}

	//---------------------------------------------------------------------------------------
	// 支付宝支付
	//---------------------------------------------------------------------------------------
	public void ZhiFuBaoPay(string orderInfo)
	{
		if (mSdkApi != null)
		{
			mSdkApi.ZhiFuBaoPay(orderInfo);
		}
	}
	#endregion

	#region 友盟玩家数据

	public void OnProfileSignIn(string provider, string userId)
	{
		if (mSdkApi != null)
		{
			mSdkApi.OnProfileSignIn(provider, userId);
		}
	}

	public void OnProfileSignOff()
	{
		if (mSdkApi != null)
		{
			mSdkApi.OnProfileSignOff();
		}
	}

	public void UmengPay(double money, double diamond)
	{
		if (mSdkApi != null)
		{

			mSdkApi.UmengPay(money, diamond);
		}
	}
	#endregion

	public void LoginSuccessCallBack(string tockenandopenid)
	{
		if (!string.IsNullOrEmpty(tockenandopenid))
		{
            // Expects the token and the openid joined by '|', as InvalidTocken and
            // getRefreshTocken build it. For example, T|O stores T as userTocken and O as openId.
            // A string without '|' makes datas[1] throw.
            string[] datas = tockenandopenid.Split('|');
			GameConfig.userTocken = datas[0];
			GameConfig.openId = datas[1];

			Debug.Log ("Unity 登录成功.LoginSuccessCallBack  userTocken == " + datas[0] + "           openId=="+datas[1]);
		}
	}

	//Login接口CallBack
    public void StartLogin(string code)
	{
		Debug.Log ("Unity StartLogin   code == " + code);
		// The code starts the chain getAccessToken, then InvalidTocken, then either
		// LoginSuccessCallBack or getRefreshTocken.
		StartCoroutine (getAccessToken (code));
	}

	public IEnumerator getAccessToken(string code)
	{
		//第三步：授权码code具有时效性，获取access_token和openid
		string url_getAccess = "https://api.weixin.qq.com/sns/oauth2/access_token?appid="+APP_ID+"&secret="+AppSecret+"&code="+code+"&grant_type=authorization_code";
		// Only the logged copy masks the secret; the request itself sends it in the query string.
		Debug.Log ("getAccessToken   url == " + url_getAccess.Replace("&secret=" + AppSecret, "&secret=***"));
		using (UnityWebRequest request = UnityWebRequest.Get(url_getAccess))
		{
			yield return request.SendWebRequest();
			// An error is logged and the chain stops. A response that is not 200 but has no error
			// also ends it without a log.
			if (request.error != null)
			{
				Debug.LogErrorFormat(request.error);
			}
			else
			{
				if (request.responseCode == 200)
				{
					var text = request.downloadHandler.text;
                    Debug.Log("getAccessToken   text == " + text);
                    // The as cast yields null when the body is not parsed into a JSON object
                    // dictionary.
                    Dictionary<string, object> data = Jsontext.ReadeData(text) as Dictionary<string, object>;

                    // All three values go to InvalidTocken; nothing is stored until the token has
                    // been checked.
                    string access_token = JsonParseUtil.TryGetString(data, "access_token");
                    string refresh_token = JsonParseUtil.TryGetString(data, "refresh_token");
                    string openid =JsonParseUtil.TryGetString(data, "openid");
					Debug.Log ("getAccessToken   access_token == " + access_token);
					Debug.Log ("getAccessToken   refresh_token == " + refresh_token);
					Debug.Log ("getAccessToken   openid == " + openid);
					//第四步：检验授权凭证（access_token）是否有效
					StartCoroutine (InvalidTocken(access_token,openid,refresh_token));
				}
			}
		}
	}

	public IEnumerator InvalidTocken(string access_token,string openid,string refresh_token)
	{
		string url_InvalidTocken = "https://api.weixin.qq.com/sns/auth?access_token="+access_token+"&openid="+openid;

		Debug.Log ("InvalidTocken   url == " + url_InvalidTocken);
		using (UnityWebRequest request = UnityWebRequest.Get(url_InvalidTocken))
		{
			yield return request.SendWebRequest();
			if (request.error != null)
			{
				Debug.LogError(request.error);
			}
			else
			{
				if (request.responseCode == 200)
				{
					var text = request.downloadHandler.text;
                    Debug.Log("InvalidTocken   text == " + text);

                    Dictionary<string, object> data = Jsontext.ReadeData(text) as Dictionary<string, object>;

                    // errcode defaults to 0 when it is absent, so a reply without it counts as
                    // valid. Any nonzero value switches to the refresh path.
                    int errcode = JsonParseUtil.TryGetInt(data, "errcode", 0);
                    Debug.Log("微信登录.校验Token.InvalidTocken   errcode == " + errcode);
					if (errcode != 0)
					{
						//2.1.	如果access_token过期,重新刷新
						StartCoroutine (getRefreshTocken (refresh_token));
					}	
					else
					{
						//3.	如果正常
						string tockenandopenid = access_token+"|"+openid;
						//访问完成
						LoginSuccessCallBack (tockenandopenid);
					}
				}

			}
		}
	}

	public IEnumerator getRefreshTocken(string refresh_token)
	{
		// The refresh request sends APP_ID and the refresh token but not the secret.
		string url_RefreshTocken = "https://api.weixin.qq.com/sns/oauth2/refresh_token?appid="+APP_ID+"&grant_type=refresh_token&refresh_token="+refresh_token;

		Debug.Log ("getRefreshTocken   url == " + url_RefreshTocken);
		using (UnityWebRequest request = UnityWebRequest.Get(url_RefreshTocken))
		{
			yield return request.SendWebRequest();
			if (request.error != null)
			{
				Debug.LogError(request.error);
			}
			else
			{
				if (request.responseCode == 200)
				{
					var text = request.downloadHandler.text;
                    Debug.Log("getRefreshTocken   text == " + text);
                    Dictionary<string, object> data = Jsontext.ReadeData(text) as Dictionary<string, object>;

                    string access_token = JsonParseUtil.TryGetString(data, "access_token");
                    // errcode defaults to 0. A nonzero value ends the chain with only a log, so no
                    // login result is stored.
                    int errcode = JsonParseUtil.TryGetInt(data, "errcode", 0);
                    if (errcode != 0)
                    {
                        Debug.LogError("getRefreshTocken   errcode == " + errcode);
                        yield break;
                    }
                    // refreshToken is only logged. The new access token and openid are joined with
                    // '|' and stored through LoginSuccessCallBack.
                    string refreshToken =JsonParseUtil.TryGetString(data, "refresh_token");
                    string openid = JsonParseUtil.TryGetString(data, "openid");
					string tockenandopenid = access_token+"|"+openid;
					Debug.Log ("getRefreshTocken   access_token == " + access_token);
					Debug.Log ("getRefreshTocken   refresh_token == " + refreshToken);
					Debug.Log ("getRefreshTocken   openid == " + openid);
					Debug.Log ("getRefreshTocken   str == " + tockenandopenid);
					LoginSuccessCallBack (tockenandopenid);
				}

			}
		}

	}

	public void LoginFail(string faidMessage)
	{
	}

	//Get接口CallBack回调获取Android包版本
	public void GetVersionCallBack(string Version)
	{
        // A null or empty version leaves GameConfig.clientVersion unchanged.
        if (!string.IsNullOrEmpty(Version)) {

			GameConfig.clientVersion = Version;
			
            Debug.Log("接收到Java返回的版本号信息   Version == " + Version);
        }
	}
		
	//下载APK的进度回调
	public void DownloadCallBack(string downloadInfo)
	{
		if (!string.IsNullOrEmpty(downloadInfo))
		{
           
            // Expects downloaded size, total size and progress separated by '|'. Fewer parts make
            // the index access throw, and float.Parse reads them using the current culture.
            string[] datas = downloadInfo.Split('|');
		
			var downloadedSize = float.Parse(datas[0]);

			
			var totalSize = float.Parse(datas[1]);
			
			var this_progress = float.Parse(datas[2]);
		}
	}

	//获取WIFI信号强度的回调
	public void WifiStateCallBack(string wifiInfo)
	{
		if (!string.IsNullOrEmpty(wifiInfo))
		{
			// A string that is not an integer makes int.Parse throw FormatException.
			int wifiLevel = int.Parse(wifiInfo);
		}
	}

	//获取电池电量的回调
	public void BatteryCallBack(string batteryInfo)
	{
		if (!string.IsNullOrEmpty(batteryInfo))
		{
			int battery = int.Parse(batteryInfo);
		}
    }
		
	//初始化SDK的回调
	public void SetPlatformCallBack()
	{

	}


	//设置OpenLog的回调
	public void SetOpenLogCallBack()
	{

	}

	public void PayCallBack(string errcode)
	{
        // A null or non-numeric code makes int.Parse throw before the log line runs.
        int result = int.Parse(errcode);
        //0:成功
        //-1:错误
        //-2:用户取消
        Debug.Log("Sdk消息.PayCallBack PAY code = " + errcode);
		switch (result)
        {
            case -2:
                break;
            case -1:
                break;
            case 0:
                break;
        }
	}

 


	//返回刘海屏信息
	public void NotchCallBack(string deviceInfo)
	{
		if (!string.IsNullOrEmpty(deviceInfo))
		{
            Debug.Log("Unity Receive NotchCallBack :"+deviceInfo);
            // Expects flag|width. For example, true|80 sets isLiuhaiDevice to true and liuhaiWidth
            // to 80. Input without '|' clears the flag but keeps the old width. bool.Parse accepts
            // only true or false, ignoring case.
            if (deviceInfo.Contains("|"))
            {
                string[] result = deviceInfo.Split('|');
                if (result.Length > 0)
                {
                    isLiuhaiDevice = bool.Parse(result[0]);
                    // The invariant culture makes a decimal point parse the same way under every
                    // device locale.
                    liuhaiWidth = float.Parse(result[1], System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            else
            {
                isLiuhaiDevice = false;
            }
            
        }

	}

	//友盟自定义事件埋点
	public void UMEventReport(string eventId, string eventData)
	{
		if (mSdkApi != null)
		{
			mSdkApi.UMEventReport(eventId, eventData);
		}
	}

	public void onRequestPermissionsResult(string requestCode0)
	{
		int requestCode = -1;
        try{            
            // Surrounding whitespace is trimmed before parsing. A null string makes Trim throw
            // inside the try block, where the exception is caught and logged.
            requestCode = int.Parse(requestCode0.Trim());
         }catch(Exception e){
                Debug.LogErrorFormat("获取权限信息错误....{0}...{1}", e.Message, e.StackTrace);
         }	
	
		// -1 marks a code that failed to parse, so neither such a code nor a real -1 runs a
		// handler.
		if (requestCode != -1)
		{
            if (onRequestPermissionsResultCallbackDic.ContainsKey(requestCode))
            {
                try
                {
                    // A handler's exception is caught and logged. The entry stays in the
                    // dictionary, so the same code arriving again runs it again.
                    onRequestPermissionsResultCallbackDic[requestCode]();
                }
                catch(Exception e){
                    Debug.LogErrorFormat("权限_处理失败....{0}...{1}", e.Message, e.StackTrace);

                }
            }
            else
            {
                Debug.LogErrorFormat("获取权限.....没有回调事件..........{0}", requestCode0);
            }
                      
		}
	}
	/// <summary>
	/// __Internal binds to a native function linked into the iOS build itself.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void _IosPay(string chargeId, int chargeIndex);
	public void IosPay(string chargeId, int chargeIndex)
	{
    }
    /// <summary>
    /// chargeId + "_" + BuyItemID + "_" + paytype
    /// </summary>
    /// <param name="callback"></param>
	public void IosPayCallback(string  callback)
	{
		if (!string.IsNullOrEmpty(callback))
		{
			// 1.code + "_" + gold + "_" + bind_silver
			Debug.Log("dddd IOS IosPayCallback callback == "+callback);
		    // Only the part before the first underscore is read as the result. For example,
		    // 0_100_20 sends 0 to Lua. A non-numeric first part makes int.Parse throw.
		    var result = int.Parse(callback.Split('_')[0]);
            //0:成功
            //-1:错误
            //-2:用户取消
		    Debug.Log("dddd IOS IosPayCallback code == " +result);
            LuaScriptMgr.SendEventToLua(SDKMsgDefine.IosPayCallback, result);
        }
		else
		{
			// Empty input still raises the Lua event, but with no code argument.
			LuaScriptMgr.SendEventToLua(SDKMsgDefine.IosPayCallback);
			Debug.LogError ("dddd IOS IosPayCallback -100");
		}
	}
}
