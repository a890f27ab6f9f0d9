/*
 * Animates a renderer's material by setting a texture property, _MainTex unless texIndexName says
 * otherwise, to the next entry of texture2s every intervalTime seconds, starting from the first
 * frame on each enable. Looping wraps back to frame 0, while a one-shot run hides the GameObject
 * after the last frame and then calls d_playEndEvent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Texture2dAnimtion : MonoBehaviour
{
    [Header("间隔时间")]
    //间隔时间
    [SerializeField, Range(0.01f, 0.2f)]
    public float intervalTime = 0.1f;
    public string texIndexName = "_MainTex";
    public Texture2D[] texture2s;
    [Header("是否循环播放")]
    //是否循环播放
    public bool isLoop;

    //播放结束事件
    public System.Action d_playEndEvent;

    [System.NonSerialized]
    public Material material;

    float startTime;
    int spriteIndex;
    void Awake()
    {
        if (string.IsNullOrEmpty(this.texIndexName))
        {
            this.texIndexName = "_MainTex";
        }
        this.startTime = Time.time;
        // Renderer.material gives this renderer its own material instance, so the texture swaps do
        // not change other objects that share the source material.
        this.material = this.gameObject.GetComponent<Renderer>().material;
    }

    void OnEnable()
    {
        this.spriteIndex = 0;
        this.material.SetTexture(this.texIndexName, this.texture2s[this.spriteIndex]);
        if (!this.isLoop)
        {
            this.gameObject.SetActive(true);
        }
        StartCoroutine(I_Refresh());
    }

    IEnumerator I_Refresh()
    {
        yield return new WaitForSeconds(intervalTime);
        this.spriteIndex++;
        //是否结束
        if (this.spriteIndex >= this.texture2s.Length)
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
                // With four textures the index reaches 4 here and wraps to 0.
                this.spriteIndex %= this.texture2s.Length;
            }
        }
        this.material.SetTexture(this.texIndexName, this.texture2s[this.spriteIndex]);
        StartCoroutine(I_Refresh());
    }

}
