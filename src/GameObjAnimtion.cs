/*
 * Plays the stages in a loop: once the current stage's duration has passed, Update starts DOTween
 * tweens toward that stage's enabled local position, rotation and scale, then moves to the next
 * stage.
 */
using System;
using DG.Tweening;
using UnityEngine;



/// <summary>
/// 按阶段循环播放位移、旋转、缩放动画
/// </summary>
public class GameObjAnimtion : MonoBehaviour
{
    /// <summary>
    /// The default stage has isUseLocalScale false, so it tweens nothing until a channel is
    /// switched on.
    /// </summary>
    public C_Stage[] stages = new[] { new C_Stage() { localScale = Vector3.one } };
    [Serializable]
    public class C_Stage
    {
        public bool isUseLocalPosition;
        public Vector3 localPosition;
        public Ease localPositionEase = Ease.OutBack;
        public bool isUseLocalEulerAngles;
        public Vector3 localEulerAngles;
        public Ease localEulerAnglesEase = Ease.OutBack;
        public bool isUseLocalScale;
        public Vector3 localScale;
        public Ease localScaleEase = Ease.OutBack;
        public float duration = 1;
    }

    private float endTime;
    private int index;
    void OnEnable()
    {
    }

    // Update is called once per frame
    void Update()
    {
       if (stages == null || stages.Length == 0) { return; }
        if (Time.time > endTime)
        {
            var state = stages[index];
            // endTime starts at 0, so the first stage begins on the first Update.
            endTime = Time.time + state.duration;
            if (state.isUseLocalPosition) { transform.DOLocalMove(state.localPosition, state.duration, false).SetEase(state.localPositionEase); }
            if (state.isUseLocalEulerAngles) { transform.DOLocalRotate(state.localEulerAngles, state.duration, RotateMode.Fast).SetEase(state.localEulerAnglesEase); }
            if (state.isUseLocalScale) { transform.DOScale(state.localScale, state.duration).SetEase(state.localScaleEase); }
            index++;
            // Wraps around, e.g. with 3 stages the order is 0, 1, 2, 0, 1.
            index %= stages.Length;
        }
    }
}
