/*
 * Loads every AudioClip under Resources/Audio into a dictionary keyed by clip name and plays clips
 * through the AudioSources on this object and its children. Each play method writes to a fixed
 * slot: 0 for background music, 1 for PlayAudioEffect, 2 for PlayAudioUI, 3 for PlayAudioRole and
 * 4 for PlayAudioMon. Awake must run before any play call, because it fills the dictionary, the
 * source array and the static Instance. A slot holds one clip at a time, so a new call on the same
 * slot replaces the clip already there. Disabling the object stops background music and every
 * source from index 1 up.
 */
using UnityEngine;
using System.Collections.Generic;

public class D_SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set by each Awake, so with several managers the last one awakened wins; it is null until the
    /// first Awake.
    /// </summary>
    public static D_SoundManager Instance;
    /// <summary>
    /// Filled once in Awake; Dictionary.Add throws if two clips under Resources/Audio share a name,
    /// which ends Awake before the remaining clips are added.
    /// </summary>
    Dictionary<string, AudioClip> mSoundDictionary;
    /// <summary>
    /// Ordered as GetComponentsInChildren returns them, so which slot each index stands for depends
    /// on the hierarchy order of the sources.
    /// </summary>
    AudioSource[] mAudioSources;

    [HideInInspector]
    public AudioSource mBgAudioSource;

    void Awake()
    {
        Instance = this;
        mSoundDictionary = new Dictionary<string, AudioClip>();
        AudioClip[] clips = Resources.LoadAll<AudioClip>("Audio");
        mAudioSources = GetComponentsInChildren<AudioSource>();
        // Throws when there is no AudioSource on this object or its children, because index 0 is
        // read unchecked.
        mBgAudioSource = mAudioSources[0];

        for (int x = 0; x < mAudioSources.Length; x++)
        {
            // Caps the 3D rolloff range of every source at 12 units; this has no audible effect on
            // sources left fully 2D.
            mAudioSources[x].maxDistance = 12;
        }

        foreach (AudioClip clip in clips)
        {
            mSoundDictionary.Add(clip.name, clip);
        }
    }

    // Use this for initialization
    void Start()
    {

    }


    #region 音频播放 循环 停止等


    public void PlayAudioByGameSetting(int id)
    {
    }

    public void PlayAudioByGameSetting(int id, AudioSource audio)
    {
    }

    /// <summary>
    /// 播放背景音
    /// </summary>
    public void PlayBGAudio(string audioEffectName, bool isLoop = true, float volume = 1f)
    {
        // Unknown names are ignored without a log, unlike in PlayAudioEffect.
        if (mSoundDictionary.ContainsKey(audioEffectName) && mBgAudioSource != null)
        {
            mBgAudioSource.clip = mSoundDictionary[audioEffectName];
            mBgAudioSource.Play();
            mBgAudioSource.loop = isLoop;
            mBgAudioSource.volume = volume;
        }
    }


    /// <summary>
    /// 停止后台音乐
    /// </summary>
    public void StopPlayBg()
    {
        if (mBgAudioSource != null && mBgAudioSource.isPlaying)
        {
            mBgAudioSource.Stop();
        }
    }

    /// <summary>
    /// 停止所有特效音乐
    /// </summary>
    public void StopPlayEffect()
    {
        // Starts at 1 so the background source at index 0 keeps playing.
        for (int i = 1; i < mAudioSources.Length; i++)
        {
            mAudioSources[i].Stop();
        }
    }

    /// <summary>
    /// 通知名称 停止特殊音效
    /// </summary>
    /// <param name="child"></param>
    public void StopPlayEffect(string child)
    {
        // Find resolves a direct child name or a slash-separated path; a missing child makes Find
        // return null and this call throw.
        transform.Find(child).GetComponent<AudioSource>().Stop();
    }

    /// <summary>
    /// 通过索引停止sound
    /// </summary>
    /// <param name="child"></param>
    public void StopPlayEffect(int child)
    {
        // Index 0 is the background source; an index outside the array throws.
        mAudioSources[child].Stop();
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    public void PlayAudioEffect(string audioEffectName, float volume = 1, bool loop = false)
    {
        if (mSoundDictionary.ContainsKey(audioEffectName))
        {
            // The length check makes sure slot 1 exists before it is indexed.
            if (mAudioSources != null && mAudioSources.Length > 1 && mAudioSources[1] != null)
            {
                mAudioSources[1].clip = mSoundDictionary[audioEffectName];
                mAudioSources[1].Play();
                mAudioSources[1].volume = volume;
                mAudioSources[1].loop = loop;
            }

        }
        else
        {
            SLog.error("找不到该音效" + audioEffectName);
        }

    }

    public void PlayAudioUI(string audioEffectName, float volume = 1, bool loop = false)
    {
        if (mSoundDictionary.ContainsKey(audioEffectName))
        {
            if (mAudioSources != null && mAudioSources.Length > 2 && mAudioSources[2] != null)
            {
                mAudioSources[2].clip = mSoundDictionary[audioEffectName];
                mAudioSources[2].Play();
                mAudioSources[2].volume = volume;
                mAudioSources[2].loop = loop;
            }
        }
    }

    /// <summary>
    /// Replace types restart the source on every call; other types call Play only when the source
    /// is idle.
    /// </summary>
    private void PlayAudio(int id, AudioSource audio, float volume = 1f, bool loop = false)
    {
        string auName = GetSoundClipName(id);
        if (mSoundDictionary.ContainsKey(auName) && audio != null)
        {
            audio.clip = mSoundDictionary[auName];

            if (IsReplaceClipType(id))
            {
                audio.Play();
            }
            else
            {
                if (audio.isPlaying == false)
                {
                    audio.Play();
                }
            }

            audio.loop = loop;
            audio.volume = volume;
        }
    }

    public void PlayAudioMon(string audioEffectName, float volume = 1, bool loop = false)
    {
        if (mSoundDictionary.ContainsKey(audioEffectName))
        {
            if (mAudioSources != null && mAudioSources.Length > 4 && mAudioSources[4] != null)
            {
                mAudioSources[4].clip = mSoundDictionary[audioEffectName];
                mAudioSources[4].Play();
                mAudioSources[4].volume = volume;
                mAudioSources[4].loop = loop;
            }
        }
    }

    public void PlayAudioRole(string audioEffectName, float volume = 1, bool loop = false)
    {
        if (mSoundDictionary.ContainsKey(audioEffectName))
        {
            if (mAudioSources != null && mAudioSources.Length > 3)
            {
                mAudioSources[3].clip = mSoundDictionary[audioEffectName];
                mAudioSources[3].Play();
                mAudioSources[3].volume = volume;
                mAudioSources[3].loop = loop;
            }
        }
    }

    /// <summary>
    /// 增加声音，以便进行音量控制
    /// </summary>
    public void AddAudioEffect(string audioEffectName, string audioName, float volume = 1.0f, bool loop = false)
    {
        if (mSoundDictionary.ContainsKey(audioEffectName))
        {
            // Each call creates a new scene-root object with its own source, outside
            // mAudioSources, so StopPlayEffect and OnDisable do not reach it.
            GameObject go = new GameObject(audioName);
            AudioSource audio = go.AddComponent<AudioSource>();

            audio.clip = mSoundDictionary[audioEffectName];
            audio.Play();
            audio.volume = volume;
            audio.loop = loop;
        }
    }


    /// <summary>
    /// 定点播放
    /// </summary>
    /// <param name="audioEffectName"></param>
    /// <param name="point"></param>
    /// <param name="i"></param>
    public void PlayPointEffect(string audioEffectName, Vector3 point, float i = 1f)
    {
        if (mSoundDictionary.ContainsKey(audioEffectName))
        {
            // PlayClipAtPoint spawns a temporary source at the point; i is passed as its volume.
            AudioSource.PlayClipAtPoint(mSoundDictionary[audioEffectName], point, i);
        }
    }

    void OnDisable()
    {
        StopPlayBg();
        StopPlayEffect();
    }

    #endregion 音频播放 循环 停止等

    #region 对音频相关数据支持的处理

    public string GetSoundClipName(int id = 1)
    {
        string au = "";

        return au;
    }

    public PlayAudioType GetSoundClipType(int id)
    {
        return PlayAudioType.BGM;
    }

    /// <summary>
    /// 声音名称相同，是否替换播放
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool IsReplaceClipType(int id)
    {
        return false;
    }

    #endregion 对音频相关数据支持的处理
}
