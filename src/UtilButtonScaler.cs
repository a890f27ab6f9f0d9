/*
 * Shrinks a button while it is pressed and restores it on release. Start picks the transform to
 * scale: the object itself when it has a Button or GUIButton, or its first child when isChildScale
 * is set; otherwise nothing is scaled. Pointer events then set that transform's scale. Leaving the
 * button while the left mouse button is held sets this object's own scale to upScaleRate.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class UtilButtonScaler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    public float downScaleRate = 0.9f;
    public float upScaleRate = 1;
    public float hoverScaleRate = 0.95f;
    Transform btnTf;
    RectTransform btnRectTf;
    Vector2 originSizeDelta;
    [SerializeField]
    bool isChildScale;

    void OnDestroy()
    {
        if (btnTf != null)
        {
            btnTf = null;
        }

        if (btnRectTf != null)
        {
            btnRectTf = null;
        }
    }

    void Start()
    {
        if (!isChildScale)
        {
            if (GetComponent<Button>() != null)
            {
                btnTf = transform;
                btnRectTf = GetComponent<RectTransform>();
                originSizeDelta = this.GetComponent<RectTransform>().sizeDelta;
            }
            else if (GetComponent<GUIButton>() != null)
            {
                btnTf = transform;
                btnRectTf = GetComponent<RectTransform>();
                originSizeDelta = this.GetComponent<RectTransform>().sizeDelta;
            }

        }
        else
        {
            btnTf = transform.GetChild(0);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (btnTf != null)
        {
            btnTf.localScale = Vector3.one * downScaleRate;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // In child-scale mode the child always returns to 1. Otherwise scale returns to 1 only if
        // the release happens over this object, and a release elsewhere keeps the earlier scale.
        if (btnTf != null && (isChildScale || eventData.hovered.Contains(this.gameObject)))
        {
            btnTf.localScale = Vector3.one;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ResetScale(false);
    }

    /// <summary>
    /// Acts on this object's transform rather than btnTf, and only while the left mouse button is
    /// held. With inBtn false, as OnPointerExit passes it, the scale becomes upScaleRate.
    /// </summary>
    void ResetScale(bool inBtn)
    {
        if (Input.GetMouseButton(0))
        {
            if (inBtn)
            {
                transform.localScale = Vector3.one * downScaleRate;
            }
            else
            {
                transform.localScale = Vector3.one * upScaleRate;
            }
        }
    }

}
