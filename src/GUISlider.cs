/*
 * Slider that keeps standard behaviour and writes a log message on pointer release.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GUISlider : Slider
{
    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        Debug.Log ("点击抬起");

    }
}
