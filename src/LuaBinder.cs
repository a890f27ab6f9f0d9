/*
 * The project's binder: registers every *Wrap class with a Lua state. LuaScriptMgr.Start calls
 * Bind once for each new state, before SysCall's `cs` table and the entry script.
 */
using System;

public static class LuaBinder
{
    /// <summary>
    /// Works only on the state L it is given. Start passes the state it has just created and calls
    /// lua.translator.LinkBases after this returns, so a wrap in this list need not come after the
    /// wrap of the base type it names.
    /// </summary>
    public static void Bind(IntPtr L)
    {
        // A type gets a generated class in Lua only when its wrap is listed here, so a new *Wrap
        // file needs a matching line; without one, Lua reaches the type through the reflected
        // class instead.
        AssetBundleManagerWrap.Register(L);
        AssetBundleUpdatorWrap.Register(L);
        CSLuaComponentWrap.Register(L);
        CSUIBaseWrap.Register(L);
        C_Animator2DWrap.Register(L);
        DG_Tweening_Core_ABSSequentiableWrap.Register(L);
        DG_Tweening_DOTweenModuleUIWrap.Register(L);
        DaVikingCode_AssetPacker_AssetPackerWrap.Register(L);
        DragItemWrap.Register(L);
        GUIButtonWrap.Register(L);
        GUIEmojiTextWrap.Register(L);
        GUIToggleGroupWrap.Register(L);
        GUIToggleGroup_GUIToggleGroupEventWrap.Register(L);
        GameConfigWrap.Register(L);
        GameMainWrap.Register(L);
        InlineManagerWrap.Register(L);
        InlineTextWrap.Register(L);
        LuaCSWrap.Register(L);
        LuaHelperWrap.Register(L);
        MapCreateMgrWrap.Register(L);
        PatchResUpdator2Wrap.Register(L);
        PatchResUpdatorWrap.Register(L);
        PolyNavAgentWrap.Register(L);
        SDKMgrWrap.Register(L);
        ScreenCaptureToPhotoWrap.Register(L);
        ShihuaEffectWrap.Register(L);
        System_IO_DirectoryInfoWrap.Register(L);
        System_IO_FileInfoWrap.Register(L);
        System_IO_FileSystemInfoWrap.Register(L);
        TextGeneratorWrap.Register(L);
        UnitlClickBtnWrap.Register(L);
        UnityEngine_Networking_UploadHandlerWrap.Register(L);
        UnityEngine_UI_ContentSizeFitterWrap.Register(L);
        UnityEngine_Networking_DownloadHandlerWrap.Register(L);
        UnityEngine_Networking_UnityWebRequestWrap.Register(L);
        UnityEngine_U2D_SpriteAtlasWrap.Register(L);
        UnityEngine_UI_LayoutUtilityWrap.Register(L);
        UnityEngine_UI_LoopVerticalScrollRectWrap.Register(L);
        UnityEngine_UI_OutlineWrap.Register(L);
        UnityEvent_int_boolWrap.Register(L);
        TextGenerationSettingsWrap.Register(L);
        UserPrefsWrap.Register(L);
        UtilTimeWrap.Register(L);
        WW_UtilPicWrap.Register(L);
        Zenveren_MemoryWrap.Register(L);
        com_zenveren_C_BaiDuSDKAgentWrap.Register(L);
        com_zenveren_C_GuangDianTongSDKAgentWrap.Register(L);
        com_zenveren_C_JuLiangSDKAgentWrap.Register(L);
        com_zenveren_Zenveren_WebViewAgentWrap.Register(L);
        // The calls do not depend on one another's results, so the order only decides the order in
        // which classes are added to the state; every one of them has returned before LinkBases
        // runs.
        com_zenveren_xiguSDKAgentWrap.Register(L);
    }
}
