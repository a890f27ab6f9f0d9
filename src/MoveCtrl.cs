/*
 * Keeps one global flag, true from moveStart until moveEnd, and stores in instance the component
 * whose Awake ran last.
 */
using UnityEngine;

/// <summary>
/// 摇杆移动状态(Joystick2D开始或结束拖动时通知)
/// </summary>
public class MoveCtrl : MonoBehaviour
{
    public static MoveCtrl instance;
    public static bool isMove;

    void Awake()
    {
        instance = this;
    }

    public static void moveStart()
    {
        isMove = true;
    }

    public static void moveEnd()
    {
        isMove = false;
    }
}
