/*
 * Clips the particle and mesh effects under this object to the world-space rectangle of
 * m_rectTrans. Each renderer's material either keeps the excluded distort shader and gets _IsClip
 * set, or is switched to the clip shader and kept in m_materialList; both kinds receive the
 * rectangle as _Area. The work reruns on every enable. On first activation OnEnable runs before
 * Start, so m_canvas is still null and that pass returns early until Start sets it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ParticlesEffectClip : MonoBehaviour
{
    List<Material> m_materialList = new List<Material>();
    
    private const string clipShaderFindPath = "Particles/ParticlesClipShader";
    private const string excludeShaderFindPath = "LK/Transparent/Tex2Distort";
    [SerializeField] public RectTransform m_rectTrans;
    private UnityEngine.Rendering.BlendOp ddd;
    private UnityEngine.Rendering.BlendMode fff;

    Transform m_canvas;
    float m_halfWidth;
    float m_halfHeight;
    float m_canvasScale;
    void Start()
    {
        m_canvas = transform.root;
        SetClipShader();
    }
    void OnEnable()
    {
        SetClipShader();
    }

    void SetClipShader()
    {
        m_materialList.Clear();
        var ps = GetComponentsInChildren<ParticleSystem>();
        if (ps == null)
        {
            return;
        }
        if (m_canvas == null || m_rectTrans == null)
        {
            return;
        }
        m_canvasScale = m_canvas.localScale.x;
        m_halfWidth = m_rectTrans.sizeDelta.x * 0.5f * m_canvasScale;
        m_halfHeight = m_rectTrans.sizeDelta.y * 0.5f * m_canvasScale;

        var areaV2 = CalculateArea(m_rectTrans);
        var tempShader = Shader.Find(clipShaderFindPath);
        for (int i = 0, len = ps.Length; i < len; i++)
        {
            // Reading material gives this renderer its own material instance, so the shared asset
            // is left unchanged.
            var meterial = ps [i].GetComponent<Renderer> ().material;
            if (meterial.shader.name.Equals(excludeShaderFindPath))
            {
                meterial.SetInt("_IsClip",1);
                meterial.SetVector("_Area",areaV2);
            }
            else
            {
                meterial.shader = tempShader;
                m_materialList.Add(meterial);
            }
        }
        MeshRenderer[] meshRenders = GetComponentsInChildren<MeshRenderer>();
        for (int i = 0, len = meshRenders.Length; i < len; i++)
        {
            var meterial = meshRenders [i].material;
            if (meterial.shader.name.Equals(excludeShaderFindPath))
            {
                meterial.SetInt("_IsClip",1);
                meterial.SetVector("_Area",areaV2);
            }
            else
            {
                meterial.shader = tempShader;
                m_materialList.Add(meterial);
            }
           
        }
        // Only materials that were switched to the clip shader are in this list; the excluded ones
        // got _Area in the loops above.
        for (int i = 0, len = m_materialList.Count; i < len; i++)
        {
            m_materialList[i].SetVector("_Area", areaV2);
        }
    }

    private Vector4 CalculateArea(Vector3 position)
    {
        Vector4 area = new Vector4();
        area.x = position.x - m_halfWidth;
        area.y = position.y - m_halfHeight;
        area.z = position.x + m_halfWidth;
        area.w = position.y + m_halfHeight;
        return area;
    }

    /// <summary>
    /// GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so corners 0 and 2
    /// give the minimum and maximum; a rect from (-2,-1) to (2,1) gives (-2,-1,2,1).
    /// </summary>
    private Vector4 CalculateArea(RectTransform rectTf)
    {
        Vector3[] corners = new Vector3[4];
        rectTf.GetWorldCorners(corners);
        Vector4 area = new Vector4();
        area.x = corners[0].x;
        area.y = corners[0].y;
        area.z = corners[2].x;
        area.w = corners[2].y;
        return area;
    }

}
