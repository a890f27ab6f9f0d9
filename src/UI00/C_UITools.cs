/*
 * Extension methods that switch a UI Image's material to a gray effect or a flashing-logo effect
 * and back. Each effect uses one lazily created material that is shared by every Image it is
 * applied to.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace UI00
{
    /// <summary>
    /// 工具包（Tools）
    /// 
    /// 目的1 为了建立一套myC#自己的逻辑  所有我采用的大致的结构 尽量是统一的写法
    /// 目的2 这些是与任何游戏/项目无关的过程式的通用方法
    /// 
    /// 2022.10.28 是系统/程序功能的组成/重点目标
    /// 控制显示隐藏/加载销毁unity物体(不仅是ui)
    /// 修改节点关系(登录后重写程序/重启游戏)
    /// 控制事件addevent/理清程序...
    /// </summary>
    public static class C_UITools
    {
        /// <summary>
        /// 置灰
        /// </summary>
        /// <param name="uiRoot"></param>
        /// <param name="isGray"></param>
        public static void S_SetUIGray(this Transform uiRoot, bool isGray, bool isChild = true)
        {
            // Uses the Image if one is present, otherwise the Text. The recursive call for each
            // child takes the default isChild, so the whole subtree is walked.
            Image imgMain = uiRoot.GetComponent<Image>();
            if (imgMain != null)
            {
                S_SetUIGray(imgMain, isGray);
            }
            else
            {
                S_SetUIGray(uiRoot.GetComponent<Text>(), isGray);
            }

            if (isChild)
            {
                for (int i = 0; i < uiRoot.childCount; i++)
                {
                    S_SetUIGray(uiRoot.GetChild(i), isGray);
                }
        }
        }
        public static void S_SetUIGray(this Text text, bool isGray)
        {
        }

        public static void S_SetUIGray(this Image image, bool isGray)
        {
            if (isGray)
            {
                // Every grayed Image shares this one material instance. Passing false assigns
                // null, which returns the Image to Unity's default UI material.
                image.material = grayMat;
            }
            else
            {
                image.material = null;
            }
        }

        private static Material _grayMat;

        private static Material grayMat
        {
            get
            {
                // Created on first use from the shader found by name, then reused from then on.
                if (_grayMat == null)
                {
                    _grayMat = new Material(Shader.Find("Custom/GrayShader"));
                }
                return _grayMat;
            }
        }

        #region 流光特效
        /// <summary>
        /// 流光特效
        /// </summary>
        /// <param name="uiRoot"></param>
        /// <param name="isLogoLight"></param>
        public static void S_SetUiLogoLight(this RectTransform uiRoot, bool isLogoLight)
        {
            // Only the RectTransform's own Image is changed; children are not visited, and nothing
            // happens when there is no Image.
            Image imgMain = uiRoot.GetComponent<Image>();
            if (imgMain != null)
            {
                S_SetUiLogoLight(imgMain, isLogoLight);
            }
        }


        public static void S_SetUiLogoLight(this Image image, bool isLogoLight)
        {
            if (isLogoLight)
            {
                image.material = logoLight;
            }
            else
            {
                image.material = null;
            }
        }

        private static Material _logoLight;

        private static Material logoLight
        {
            get
            {
                if (_logoLight == null)
                {
                    // The flash parameters are set once, when the shared material is created, so
                    // any later change to this material shows on every Image that uses it.
                    _logoLight = new Material(Shader.Find("Custom/logo闪光"));
                    _logoLight.SetFloat("Flash Angle", 70f);
                    _logoLight.SetFloat("Flash Width", 0.14f);
                    _logoLight.SetFloat("Loop Time", 0.4f);
                    _logoLight.SetFloat("Time Interval", 1);
                }
                return _logoLight;
            }
        }
        #endregion
    }

}
