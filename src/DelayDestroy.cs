/*
 * Times each enabled stretch: the count restarts on every enable, so an object hidden or pooled
 * and later enabled again waits the full deleyTime anew.
 */
using UnityEngine;

/// <summary>
/// 显示deleyTime秒后按destroyType释放物体:摧毁,回收到特效池,或隐藏
/// </summary>
public class DelayDestroy : MonoBehaviour
{
    public DestroyType destroyType = DestroyType.Destroy;
    public float deleyTime = 2f;
    private float elapsed;

    void OnEnable()
    {
        elapsed = 0;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < deleyTime)
            return;
        // Reset before acting so an object that stays enabled waits another full deleyTime.
        elapsed = 0;
        switch (destroyType)
        {
            case DestroyType.Destroy:
                Destroy(gameObject);
                break;
            case DestroyType.Pool:
                ObjectFactory.Instance.DespawnEffect(transform);
                break;
            case DestroyType.Active:
                gameObject.SetActive(false);
                break;
        }
    }
}
