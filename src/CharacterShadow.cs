/*
 * Drives a projected-shadow shader on a character. On Start it collects every material under it
 * whose shader matches one of two ShadowMgr names, and each frame it feeds them the character
 * position and the forward direction of a shared light object. ShadowMgr creates that light object
 * once a "CameraParent" object exists and keeps it at the camera parent's x and z. CharacterShadow
 * keeps calling initData and looking the object up by name until it is found.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 角色素质投影
/// </summary>
public class CharacterShadow : MonoBehaviour {

    /// <summary>
    /// Shader中用于颜色渐变的属性
    /// </summary>
    public Vector4 mShadowFadeParamsVec4 = new Vector4(1f,0.9f,0.8f,0.7f);

    private Camera mCamera;

    private GameObject mLight;

    /// <summary>
    /// 缓存的shader材质数组
    /// </summary>
    public List<Material> mMatList = new List<Material>();

    private void Awake()
    {
    }

    /// <summary>
    /// 搜索出所有的shader相关材质
    /// </summary>
    public void searchAllRender()
    {
        mMatList.Clear();
        Renderer[] mRenderArr;
        mRenderArr = gameObject.GetComponentsInChildren<Renderer>(true);
        foreach (var rend in mRenderArr)
        {
            if(rend == null) continue;
            // Renderer.materials returns this renderer's own material instances, so the values set
            // below touch only this character.
            for (int i = 0;  i < rend.materials.Length; i++)
            {
                var mat = rend.materials[i];
                if (mat.shader.name == ShadowMgr.SHADOW_SHADER_PBR || mat.shader.name == ShadowMgr.SHADOW_SHADER)
                {
                    mMatList.Add(mat);
                }
            }
        }
        for (int i = 0; i < mMatList.Count; i++)
        {
            var shadowMat = mMatList[i];
            if (shadowMat == null) continue;
            shadowMat.SetVector("_roleForwardDir", transform.forward);
            shadowMat.SetVector("_roleUpDir", transform.up);
            shadowMat.SetInt("_index", i);
            // Each matched material gets its list index in _index and a render queue offset by
            // that index, so the third match gets 2 and 2452.
            shadowMat.renderQueue = (2450 + i);
        }
    }

    private void Start()
    {
        mCamera = Camera.main;
        searchAllRender();
    }

    void Update ()
    {
        UpdateShader();
    }

    /// <summary>
    /// 每帧更新shader参数
    /// </summary>
    private void UpdateShader()
    {
        // Until the light object exists no shader values are written; the frame that finds it only
        // stores it, and updating starts on the next frame.
        if (mLight == null)
        {
            var t = ShadowMgr.Instance;
            t.initData();
            mLight = GameObject.Find(ShadowMgr.SHADOW_DIRECT_GO_NAME);
        }
        else
        {
            for (int i = 0; i < mMatList.Count; i++)
            {
                var shadowMat = mMatList[i];
                if (shadowMat == null) continue;
                shadowMat.SetVector("_WorldPos", transform.position);
                shadowMat.SetVector("_ShadowProjDir", mLight.transform.forward);
            }
        }
    }
    /// <summary>
    /// 从parent往下得到所有子节点的包围盒
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    Bounds S_GetBounds(Transform parent)
    {

        var verCenter = Vector3.zero;
        //所有渲染器的bounds中点
        var renderers = parent.GetComponentsInChildren<Renderer>();
        foreach (var item in renderers)
        {
            verCenter += item.bounds.center;
        }
        verCenter /= renderers.Length;
        // Starts from the mean of all renderer centers with zero size and grows to cover each
        // renderer's bounds, so two unit cubes centered at 0 and 2 on x give a box from -0.5 to
        // 2.5.
        var all = new Bounds(verCenter, Vector3.zero);
        foreach (var item in renderers)
        {
            all.Encapsulate(item.bounds);
        }
        return all;
    }

}
public class ShadowMgr : Singleton<ShadowMgr>
{
    public const string SHADOW_SHADER = "Custom/ActorShader";
    public const string SHADOW_SHADER_PBR = "Hsq/Main_Ch_PBR";
    public const string SHADOW_DIRECT_GO_NAME = "ShadowDirGo";

    private Transform mFollowTrans;

    private GameObject mShadowDirGo;

    public void initData( )
    {
        var parent = GameObject.Find("CameraParent");
        // Runs once: later calls do nothing after the object is made, and nothing is made while
        // "CameraParent" is missing.
        if (parent != null && mShadowDirGo == null)
        {
            mFollowTrans = parent.transform;
            mShadowDirGo = new GameObject(SHADOW_DIRECT_GO_NAME);
            mShadowDirGo.transform.rotation = Quaternion.Euler(54, 135, 0);
        }

    }

    void Update()
    {
        if (mFollowTrans == null) return;
        //跟随相机位置
        mShadowDirGo.transform.position = new Vector3(mFollowTrans.position.x, 0.01f , mFollowTrans.position.z);
    }

    protected static void ChangeShader(string shaderName, Material[] materials)
    {
        var _shader = Shader.Find(shaderName);
        foreach (var material in materials)
        {
            material.shader = _shader;
        }
    }

}
