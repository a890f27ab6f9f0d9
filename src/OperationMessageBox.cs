/*
 * Builds a confirm/cancel dialog from the ItemOperationTips prefab under Resources and wires its
 * buttons to optional callbacks. The constructor runs InitUI, which instantiates the prefab, finds
 * the child widgets by fixed paths and fills in the texts. The confirm and cancel buttons run
 * their callback and then close the dialog only when isClose was true. The close button always
 * closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class OperationMessageBox
{
    public GameObject ui;
    private Text m_TitleTxt;
    private Text m_DesTxt;
    private Button m_ConfirmBtn;
    private Text m_ConfirmBtnText;
    private Button m_CancleBtn;
    private Text m_CancleBtnText;
    private OnConfirmBtnClick ConfirmBtnCallBack;
    private OnCancleBtnClick CancleBtnCallBack;
    private Button m_CloseBtn;
    private bool isNeedClose = true;
    public OperationMessageBox(string title, string content, string confirmStr = "",
        string cancleStr = "", OnConfirmBtnClick ConfirmCallBack = null,
        OnCancleBtnClick CancleCallBack = null, bool isClose = true)
    {
        InitUI(title, content, confirmStr, cancleStr, ConfirmCallBack, CancleCallBack, isClose);
    }
    public void InitUI(string title, string content, string confirmStr = "",
        string cancleStr = "", OnConfirmBtnClick ConfirmCallBack = null,
        OnCancleBtnClick CancleCallBack = null, bool isClose = true)
    {
        // The prefab must contain every path looked up below, or the lookup on a missing child
        // throws.
        GameObject item = Resources.Load("ItemOperationTips") as GameObject;
        ui = GameObject.Instantiate(item);
        ui.transform.localPosition = Vector3.zero;
        ui.transform.localScale = Vector3.one;
        isNeedClose = isClose;
        m_TitleTxt = ui.transform.Find("Bg/TitleText").GetComponent<Text>();
        m_DesTxt = ui.transform.Find("Bg/Des").GetComponent<Text>();
        m_ConfirmBtn = ui.transform.Find("Bg/BtnContent/ConfirmBtn").GetComponent<Button>();
        m_ConfirmBtnText = ui.transform.Find("Bg/BtnContent/ConfirmBtn/ConfirmBtnText").GetComponent<Text>();
        m_CancleBtn = ui.transform.Find("Bg/BtnContent/CancleBtn").GetComponent<Button>();
        m_CancleBtnText = ui.transform.Find("Bg/BtnContent/CancleBtn/CancleBtnText").GetComponent<Text>();
        m_CloseBtn = ui.transform.Find("Bg/ClostBtn").GetComponent<Button>();

        ConfirmBtnCallBack = ConfirmCallBack;
        CancleBtnCallBack = CancleCallBack;
        m_ConfirmBtn.onClick.AddListener(OnClickConfirmBtn);
        m_CancleBtn.onClick.AddListener(OnClickCancleBtn);
        m_TitleTxt.text = title;
        m_DesTxt.text = content;
        Canvas canvas = ui.transform.Find("Bg").GetComponent<Canvas>();
        m_CloseBtn.onClick.AddListener(() => { ClosePanel(true); });
        // An empty string, which is the default, selects the built-in label, so a caller cannot
        // set an empty button text.
        if (confirmStr == "")
        {
            m_ConfirmBtnText.text = "确定";
        }
        else
        {
            m_ConfirmBtnText.text = confirmStr;
        }
        if (cancleStr == "")
        {
            m_CancleBtnText.text = "取消";
        }
        else
        {
            m_CancleBtnText.text = cancleStr;
        }
    }
    void OnClickConfirmBtn()
    {
        // The callback runs before ClosePanel, so it can still read ui.
        if (ConfirmBtnCallBack != null)
        {
            ConfirmBtnCallBack();
        }
        ClosePanel(isNeedClose);
    }
    void OnClickCancleBtn()
    {
        if (CancleBtnCallBack != null)
        {
            CancleBtnCallBack();
        }
        ClosePanel(isNeedClose);
    }
    /// <summary>
    /// Passing false does nothing. Otherwise both callbacks are dropped, the dialog object is
    /// destroyed and ui becomes null, so a repeated call only clears fields.
    /// </summary>
    public void ClosePanel(bool Close)
    {
        if (!Close)
        {
            return;
        }
        ConfirmBtnCallBack = null;
        CancleBtnCallBack = null;
        if (ui != null)
        {
            GameObject.Destroy(ui);
        }
        ui = null;
    }
}
