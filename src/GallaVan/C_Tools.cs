/*
 * Editor and input helpers. S_FixShader, on the Windows editor only, collects materials from mesh,
 * skinned mesh, particle and trail renderers under an object or across the scene, plus the skybox.
 * It then gives each material the shader that Shader.Find returns for its recorded name.
 * mousePosition and S_IsClickUI read pointer input, and mono lazily creates one persistent
 * MonoBehaviour for coroutines.
 */
using CS_Util;
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;

using System;
namespace GallaVan
{
    public class C_Tools
    {
        /// <summary>
        /// 修复材质
        /// </summary>
        public static void S_FixShader(GameObject gg = null)
        {
            //修复材质
            if (Application.platform != RuntimePlatform.WindowsEditor)
            {
                // Every other platform returns at once.
                return;
            }
            Debug.LogErrorFormat("S_FixShader_____重新寻找__{0}".S_SetColor("990266"), gg != null ? gg.name : "null");
            //全部游戏物体的材质

            List<Material> shaders = new List<Material>(6);
            // shaders and shaderNames are parallel lists. The name is added first, so if reading
            // it throws, as with a null shader, neither list grows and the indices stay matched.
            List<string> shaderNames = new List<string>(6);

            MeshRenderer[] meshRenderers;
            // With gg given, only gg and its children are searched; otherwise the whole scene is.
            // Both searches skip inactive objects.
            if (gg != null) meshRenderers = gg.GetComponentsInChildren<MeshRenderer>();
            else meshRenderers = GameObject.FindObjectsOfType<MeshRenderer>();

            int rLength = meshRenderers.Length;
            for (int i = 0; i < rLength; i++)
            {
                for (int j = 0, jj = meshRenderers[i].materials.Length; j < jj; j++)
                {
                    try
                    {
                        // Reading .materials gives the renderer its own material instances, so the
                        // shader change below affects only these renderers.
                        Material ss = meshRenderers[i].materials[j];
                        shaderNames.Add(ss.shader.name);
                        shaders.Add(ss);
                    }
                    catch
                    {
                    }
                }
            }
            SkinnedMeshRenderer[] skinnedMeshRenderers;
            if (gg != null) skinnedMeshRenderers = gg.GetComponentsInChildren<SkinnedMeshRenderer>();
            else skinnedMeshRenderers = GameObject.FindObjectsOfType<SkinnedMeshRenderer>();

            rLength = skinnedMeshRenderers.Length;
            for (int i = 0; i < rLength; i++)
            {
                for (int j = 0, jj = skinnedMeshRenderers[i].materials.Length; j < jj; j++)
                {
                    try
                    {
                        Material ss = skinnedMeshRenderers[i].materials[j];
                        shaderNames.Add(ss.shader.name);
                        shaders.Add(ss);
                    }
                    catch
                    {
                    }
                }
            }

            ParticleSystem[] jjs;
            if (gg != null) jjs = gg.GetComponentsInChildren<ParticleSystem>();
            else jjs = GameObject.FindObjectsOfType<ParticleSystem>();

            for (int i = 0; i < jjs.Length; i++)
            {
                Material[] m = jjs[i].GetComponent<Renderer>().materials;
                for (int j = 0; j < m.Length; j++)
                {
                    try
                    {
                        Material ss = m[j];
                        shaderNames.Add(ss.shader.name);
                        shaders.Add(ss);
                    }
                    catch
                    {
                    }
                }
            }
            TrailRenderer[] trails;
            if (gg != null) trails = gg.GetComponentsInChildren<TrailRenderer>();
            else trails = GameObject.FindObjectsOfType<TrailRenderer>();

            for (int i = 0; i < trails.Length; i++)
            {
                Material[] m = trails[i].materials;
                for (int j = 0; j < m.Length; j++)
                {
                    try
                    {
                        Material ss = m[j];
                        shaderNames.Add(ss.shader.name);
                        shaders.Add(ss);
                    }
                    catch
                    {
                    }
                }
            }

            // A missing skybox throws on .shader and is skipped by the catch.
            Material skyMaterial = RenderSettings.skybox;
            try
            {
                shaderNames.Add(skyMaterial.shader.name);
                shaders.Add(skyMaterial);
            }
            catch (Exception ee)
            {
            }

            for (int i = 0; i < shaders.Count; i++)
            {
                try
                {
                    // Looks the shader up again by the name recorded at the same index.
                    shaders[i].shader = Shader.Find(shaderNames[i]);
                }
                catch
                {
                    try
                    {
                        Debug.LogError(shaders[i].name + "_____S_FixShader_____" + shaderNames[i]);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// 假设是编辑器
        /// </summary>
        /// <returns></returns>
        public static bool S_IsEditor()
        {
            // Always returns false, so mousePosition takes the touch branch.
            return false;
        }

        public static Vector3 mousePosition
        {
            get
            {
                if (S_IsEditor())
                {
                    return Input.mousePosition;
                }
                else
                {
                    // Returns the first touch position when the screen is touched, and the mouse
                    // position otherwise.
                    if (Input.touchCount > 0)
                    {
                        return Input.GetTouch(0).position;
                    }
                }
                return Input.mousePosition;//反正是变量,强制处理
            }

        }
        /// <summary>
        /// 判断点击的位置是否是UI
        /// </summary>
        /// <returns></returns>
        public static bool S_IsClickUI(params byte[] maskArr)
        {
            if (maskArr.Length == 0)
            {
                // Layer 5 is Unity's built-in UI layer, used when no layers are passed.
                maskArr = new byte[] { 5 };
            }
            PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
            pointerEventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointerEventData, results);

            for (int i = 0; i < results.Count; i++)
            {
                for (byte j = 0; j < maskArr.Length; j++)
                {
                    // Returns true on the first hit whose object is on any listed layer; if no hit
                    // is on those layers, the result is false.
                    if (results[i].gameObject.layer == maskArr[j])
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A bare MonoBehaviour, so a component can be added to host coroutines.
        /// </summary>
        class MonoTools : MonoBehaviour
        {
            public MonoTools()
            {

            }
        }
        private static MonoBehaviour _mono;
        public static MonoBehaviour mono
        {
            get
            {
                // Created on first access, and again if destroyed, since Unity reports destroyed
                // objects as null.
                if (_mono == null)
                {
                    _mono = new GameObject("MonoTool").AddComponent<MonoTools>();
                    // Kept across scene loads so coroutines started on it are not stopped by a
                    // scene change.
                    UnityEngine.Object.DontDestroyOnLoad(_mono.gameObject);
                }
                return _mono;
            }
        }
    }
}
