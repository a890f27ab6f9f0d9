/*
 * Holds the fill image and label of one download screen instance and draws byte counts and a
 * progress fraction from 0 to 1 onto them.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 更新包下载界面
/// </summary>
public class DownloadUI
{
    //当前更新包下载进度
    private Image FillImg;
    //进度条文字
    private Text ProgressText;
    public DownloadUI(GameObject ui)
    {
        // Children are looked up by path; Transform.Find returns null for a missing path, and the
        // GetComponent call on that null then throws.
        FillImg = ui.transform.Find("LoadingBar/Fill").GetComponent<Image>();                                  
        ProgressText = ui.transform.Find("LoadingBar/ProgressText").GetComponent<Text>();    
    }
    //设置下载ui显示
    public void SetDownloadGosState()
    {
        if (FillImg != null)
        {
           
            FillImg.gameObject.SetActive(true);
        }
        //设置进度条状态
       SetDownloadApkProgress(0f,0f,0f);
    }
    
    //设置当前更新包下载进度
    public void SetDownloadApkProgress(float current, float max, float progress)
    {
	    Debug.Log("当前下载进度显示为：current =="+current+"   max == "+max+"  progress == "+progress);
	    if (FillImg != null)
	    {
		    FillImg.fillAmount = progress;
	    }

	    if (ProgressText != null)
	    {
		    // Byte counts are divided by 1,000,000. For example, current 2500000, max 10000000 and
		    // progress 0.25 show 2.50M/10.00M and 25.00%.
		    ProgressText.text = string.Format("正在下载  {0}M/{1}M  {2}%", (current/1000000f).ToString("0.00"), (max/1000000f).ToString("0.00"), (progress*100f).ToString("0.00"));
	    }
	   
	    
    }
    
}
