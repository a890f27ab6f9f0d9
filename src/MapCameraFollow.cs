/*
 * Keeps the camera at a fixed world offset from target and aimed at it: Awake places it once
 * (target must be assigned), then LateUpdate repeats this after each frame's movement.
 */
using UnityEngine;

public class MapCameraFollow : MonoBehaviour
{
    public Transform target;

    private Vector3 targetPos;

    private Vector3 dis;

    public void Awake()
    {
        dis = new Vector3(-27.2f, 32f, -23.8f);
        targetPos = target.position + dis;
        transform.position = targetPos;

        Quaternion wantedRotation = Quaternion.LookRotation(target.position - transform.position);
        transform.rotation = wantedRotation;
    }

    public void LateUpdate()
    {
        // Skips the update while target is missing or sits exactly at the world origin.
        if (target != null && target.position != Vector3.zero)
        {
            targetPos = target.position + dis;
            transform.position = targetPos;

            Quaternion wantedRotation = Quaternion.LookRotation(target.position - transform.position);
            transform.rotation = wantedRotation;
        }
    }


}
