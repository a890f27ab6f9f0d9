/*
 * Renders the camera image through a grey-scale shader material, passing grayScaleAmount to it as
 * _LuminosityAmount on every frame. The shader is fetched lazily through
 * ResourceManager.FindCustomShader, and the material is built lazily from it and destroyed on
 * disable. Start turns the component off when image effects or the shader are unsupported.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class CameraGreyImageEffect : MonoBehaviour
{
    Shader curShader;
    [Range(0.0f, 1f)]
    public float grayScaleAmount = 1.0f;
    private Material curMaterial;
    Material material
    {
        get
        {
            if (curMaterial == null)
            {
                curMaterial = new Material(CurShader);
                // HideAndDontSave keeps the material out of the scene and unsaved, so OnDisable
                // destroys it explicitly.
                curMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return curMaterial;
        }
    }
    public Shader CurShader
    {
        get
        {
            if (curShader == null)
            {
                curShader = ResourceManager.FindCustomShader("Hidden/GreyImageEffectShader");
            }
            return curShader;
        }
        set
        {
            curShader = value;
        }
    }
    void Start()
    {
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }

        if (!CurShader || !CurShader.isSupported)
            enabled = false;
    }
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
 
        if (CurShader != null)
        {
            material.SetFloat("_LuminosityAmount", grayScaleAmount);
            Graphics.Blit(source, destination, material);
            return;
        }
        // With no shader the frame is copied through unchanged, so the camera still shows an
        // image.
        Graphics.Blit(source, destination);
    }
    void OnEnable()
    {

    }
    void OnDisable()
    {
        if (curMaterial != null)
        {
            DestroyImmediate(curMaterial);
            // Clearing the field lets the material getter build a new one after re-enabling.
            curMaterial = null;
        }
    }
}
