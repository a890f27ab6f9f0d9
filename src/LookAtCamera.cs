/*
 * Makes an object copy a rotation every frame once Init picks the source: either the main camera's
 * world rotation, or the parent's local rotation applied as this object's world rotation. Before
 * Init is called, Update does nothing.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {
    RotaType roteType;
    bool start;
    public void Init(RotaType roteType)
    {
        this.roteType = roteType;
        this.start = true;
    }
    void Update()
    {
        if (this.start)
        {
            switch (this.roteType)
            {
                case RotaType.RotaByMainCamera:
                    if (this != null)
                        transform.rotation = Camera.main.transform.rotation;
                    break;
                case RotaType.parentLocalRotation:
                    if (this != null && transform.parent != null)
                        transform.rotation = transform.parent.localRotation;
                    break;
                default:
                    break;
            }
        }
    }
}
