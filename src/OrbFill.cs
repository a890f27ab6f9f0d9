/*
 * Each frame, eases the _Fill value of the mesh's shared material toward Fill, and puts back the
 * value read in Awake on destroy. Because the material is shared, every renderer using it changes
 * too.
 */
using UnityEngine;

public class OrbFill : MonoBehaviour
{
    public float AnimationSpeed = 5f;
    [Range(0, 1)]
    public float Fill = 1f;

    private float startFill;
    private Material material;

    private void Awake()
    {
        material = GetComponent<MeshRenderer>().sharedMaterial;
        startFill = material.GetFloat("_Fill");
    }

    private void OnDestroy()
    {
        if (material)
        {
            material.SetFloat("_Fill", startFill);
        }
    }

    private void Update()
    {
        float deltaFill = Time.deltaTime * AnimationSpeed;
        // Each frame closes a deltaTime*AnimationSpeed share of the remaining gap. At 60 fps and
        // speed 5, about 8% of the gap closes per frame.
        material.SetFloat("_Fill", Mathf.Lerp(material.GetFloat("_Fill"), Fill, deltaFill));
    }
}
