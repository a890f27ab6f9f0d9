/*
 * Carries no behaviour: one public string for other code to read.
 */
using UnityEngine;

/// <summary>
/// 标记该物体上的图片所属图集,ResourceManager.initTexture据此替换图片
/// </summary>
public class AtlasName : MonoBehaviour
{
    public string atlasName;
}
