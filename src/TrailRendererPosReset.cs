/*
 * Clears all trail points on every enable, so a reused object starts with an empty trail.
 */
using UnityEngine;

public class TrailRendererPosReset : MonoBehaviour
{
    public TrailRenderer trailRenderer;
    void OnEnable()
    {
        if (trailRenderer == null)
        {
            trailRenderer = GetComponent<TrailRenderer>();
        }
        if (trailRenderer)
        {
            trailRenderer.Clear();
        }
        
    }
}
