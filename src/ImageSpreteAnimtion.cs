/*
 * Plays a frame animation on a UI Image by swapping sprites every intervalTime seconds, restarting
 * from the first sprite whenever the object is enabled. A looping clip wraps around, while a
 * one-shot clip hides its GameObject after the last frame and then calls d_playEndEvent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ImageSpreteAnimtion : MonoBehaviour
{
    [Header("间隔时间")]
    //间隔时间
    [SerializeField, Range(0.01f, 0.2f)]
    public float intervalTime = 0.1f;
    public Sprite[] sprites;
    [Header("是否循环播放")]
    //是否循环播放
    public bool isLoop;

    //播放结束事件
    public System.Action d_playEndEvent;

    [System.NonSerialized]
    public Image image;
    [System.NonSerialized]
    public RectTransform rectTransform;

    float startTime;
    int spriteIndex;
    void Awake()
    {
        this.startTime = Time.time;
        this.image = gameObject.GetComponent<Image>();
        this.rectTransform = gameObject.GetComponent<RectTransform>();
    }

    void OnEnable()
    {
        this.spriteIndex = 0;
        this.image.sprite = this.sprites[this.spriteIndex];
        if (!this.isLoop)
        {
            this.gameObject.SetActive(true);
        }
        StartCoroutine(I_Refresh());
    }

    /// <summary>
    /// 设置播放半径
    /// </summary>
    /// <param name="radius"></param>
    public void S_SetRadius(float radius)
    {
        // The rect becomes a square with a side twice the radius, so radius 50 gives 100 by 100.
        this.rectTransform.sizeDelta = Vector2.one * radius * 2;
    }

    /// <summary>
    /// Each step waits, advances, and starts a fresh coroutine for the next step; with three
    /// sprites at 0.1 s a one-shot clip shows frames 0, 1 and 2 and hides at about 0.3 s.
    /// </summary>
    IEnumerator I_Refresh()
    {
        yield return new WaitForSeconds(intervalTime);
        this.spriteIndex++;
        //是否结束
        if (this.spriteIndex >= this.sprites.Length)
        {
            if (!this.isLoop)
            {
                this.gameObject.SetActive(false);
                if (this.d_playEndEvent != null)
                {
                    this.d_playEndEvent();
                }
                yield break;
            }
            else
            {
                this.spriteIndex %= this.sprites.Length;
            }
        }
        this.image.sprite = this.sprites[this.spriteIndex];
        StartCoroutine(I_Refresh());
    }

}
