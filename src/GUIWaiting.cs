/*
 * Blinking-dots loading indicator: every child is a dot, hidden in Awake, and a timer in Update
 * steps round the dots flipping one dot's visibility per step, so dots light and then darken in
 * turn.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 等待加载效果
/// </summary>
public class GUIWaiting : MonoBehaviour {

	// Use this for initialization
	void Awake () 
    {
        initMap();
        mCurDotIndex = 0;
	}
	
    void initMap()
    {
        //实现地图信息初始化
        for(int i = 0 ; i < transform.childCount ; ++i)
        {
            GameObject dotGo = transform.GetChild(i).gameObject;
            dotGo.SetActive(false);
            mDotsGo.Add(dotGo);
        }

    }

    /// <summary>
    /// Angle is in degrees from the positive x axis; centre (0,0), radius 100, angle 90 gives about
    /// (0,100).
    /// </summary>
    static Vector2 calPosByCircleCenter(Vector2 centerPos , float radius , float angle)
    {
        
        Vector2 pos = new Vector2(){x = centerPos.x + radius*Mathf.Cos(angle*Mathf.Deg2Rad) , 
                                    y=centerPos.y+radius*Mathf.Sin(angle*Mathf.Deg2Rad)};
        return pos;
    }
    public int mDotCount = 16;
    public float mRadius = 100;
    public float mAnimationSpeed = 0.1f;
    List<GameObject> mDotsGo = new List<GameObject>();
    public Sprite mDotSprite;

	// Update is called once per frame
	void Update () 
    {
        mCurTimeS += Time.deltaTime;
        // Example: 0.1 seconds and 16 dots flip one dot every 0.1 s, so each dot changes every 1.6
        // s; the first step flips index 1.
        if(mCurTimeS >= mAnimationSpeed)
        {
            mCurTimeS = 0;
            int dotCount = Mathf.Min(mDotCount, mDotsGo.Count);
            if(dotCount <= 0) return;
            mCurDotIndex ++;
            mCurDotIndex %= dotCount;
            mDotsGo[mCurDotIndex].SetActive(!mDotsGo[mCurDotIndex].activeSelf);
        }
	}

    int mCurDotIndex = 0;
    float mCurTimeS;
}
