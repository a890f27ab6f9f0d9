/*
 * Builds the download screen on demand from the Resources prefab Prefab/DownloadUI and places it
 * under the scene object named UIRoot. It then routes package download progress to a DownloadUI
 * wrapper. Show must run first, because downloadUI stays null until then and
 * SetDownloadApkProgress does nothing without it.
 */
using UnityEngine;

/// <summary>
/// 下载管理器
/// </summary>
public class DownloadMgr : Singleton<DownloadMgr>
{
    //下载UI
    private DownloadUI downloadUI;
    //UI节点
    private GameObject uiObject;
    
    public void Show()
    {
        // Only the first call builds the UI; later calls keep the existing instance and its
        // current progress.
        if (uiObject == null)
        {
            var prefab = Resources.Load("Prefab/DownloadUI") as GameObject;
        
            uiObject = GameObject.Instantiate(prefab);
       
            Transform parentTrans = GameObject.Find("UIRoot").transform;
            // Passing false keeps the local layout, so the position and scale reset below place
            // the UI at the parent's origin at full size.
            uiObject.transform.SetParent(parentTrans, false);
            uiObject.transform.localPosition = Vector3.zero;
            uiObject.transform.localScale = Vector3.one;
            if (uiObject != null)
            {
                downloadUI = new DownloadUI(uiObject);
                if (downloadUI != null)
                {
                    downloadUI.SetDownloadGosState();
                }
            }
        }
    }
    /// <summary>
    /// 设置更新包下载进度
    /// </summary>
    /// <param name="current"></param>
    /// <param name="max"></param>
    /// <param name="progress"></param>
    public void SetDownloadApkProgress(float current, float max, float progress)
    {
    	// Progress reported before Show has been called is dropped, not queued.
    	if(downloadUI!=null)
    	{
    		downloadUI.SetDownloadApkProgress(current,max,progress);
    	}   
	   
    }
}
