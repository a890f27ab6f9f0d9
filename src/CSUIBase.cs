/*
 * An empty CSLuaComponent subclass that drag code finds on ancestors to name panels.
 */
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CSUIBase : CSLuaComponent {
    

    

}
