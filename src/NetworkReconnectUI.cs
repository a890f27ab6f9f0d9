/*
 * Wraps a reconnect dialog object. The constructor finds two tip texts, a cancel button and the
 * background image by fixed child paths, and wires the button to the given callback. InitShowText
 * shows one message with the background fully transparent and the cancel button hidden. close
 * destroys the dialog object.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
/// <summary>
/// 断网重连界面管理
/// </summary>
public class NetworkReconnectUI
{
     private Text m_Tip1Text;
     private Text m_Tip2Text;
     private Button m_CancelBtn;
    /// <summary>
    /// 点击取消按钮后的回调
    /// </summary>
    private Action mCancelCall;
    private GameObject mParentGo;
    private Image m_bgImage;
    public NetworkReconnectUI(GameObject ui, Action cancelCall)
    {
        mParentGo = ui;
        mCancelCall = cancelCall;
         // Each path must exist; if Find returns null, the GetComponent call on it throws.
         m_Tip1Text = ui.transform.Find("Mask/bgImage/TxtTip1").GetComponent<Text>();
         m_Tip2Text = ui.transform.Find("Mask/bgImage/TxtTip2").GetComponent<Text>();
         m_CancelBtn = ui.transform.Find("Mask/bgImage/CancelBtn").GetComponent<Button>();
         m_bgImage = ui.transform.Find("Mask/bgImage").GetComponent<Image>();
        m_CancelBtn.onClick.AddListener(OnCancelBtnClick);
    }
    public void InitShowText(string content)
    {
        m_Tip1Text.text = content; 
        m_Tip2Text.text = "";
        Color color = m_bgImage.color;
        color.a = 0;
        m_bgImage.color = color;
        m_CancelBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// 取消按钮点击
    /// </summary>
    void OnCancelBtnClick()
    {
        D_SoundManager.Instance.PlayAudioByGameSetting(3);
        // With a null callback, a click only plays the sound.
        if (mCancelCall != null)
        {
            mCancelCall();
        }
    }

    /// <summary>
    /// 关闭当前界面
    /// </summary>
    public void close()
    {
        if (mParentGo != null)
        {
            GameObject.Destroy(mParentGo);
        }
    }
}
