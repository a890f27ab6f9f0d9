/*
 * Component of the start view (Resources/GameStart/UI_GameStart). sendEvent hands a UI event of the
 * start flow, such as a message box button (-1000 cancel, -1001 confirm), to Lua with its object.
 */
using UnityEngine;

public class UI_GameStart : MonoBehaviour
{
    public static void sendEvent(int eventId, GameObject go)
    {
        LuaScriptMgr.SendEventToLua(eventId, go);
    }
}
