/*
 * Routes touch raycasts to registered listeners grouped by camera. Listeners register with a
 * camera type, and main-camera ones go to the front of the list. On each update, while
 * MapCreateMgr.Instance is set and a touch has just begun, a ray is cast from each listener's
 * camera through the touch point. The hit is passed to every listener of that camera type, and the
 * loop stops once any of them reports that it handled the hit.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 注册射线监听对象结构
/// </summary>
struct RaycastListenerData
{
    public INoticeRaycast callback;
    public CAMERA_TYPE cameraType;

    public RaycastListenerData(INoticeRaycast cb, CAMERA_TYPE camType)
    {
        this.callback = cb;
        this.cameraType = camType;
    }
}

/// <summary>
/// 射线管理类
/// </summary>
public class RaycastMgr // RaycastManager
{
    // 增加监听前一次检查是否已添加，如果已添加则不重复添加
    public void addListener(INoticeRaycast callback, CAMERA_TYPE cameraType)
    {
        var listeners = mListeners.Where(listener => listener.callback == callback).ToList(); // 在已有的监听对象中过滤出增加的对象，如果过滤结果为空，则添加
        if (listeners.Count == 0)
        {
            // Because MAIN entries sit at the front, update tries the main camera before any
            // other.
            if (cameraType == CAMERA_TYPE.MAIN)
            {
                mListeners.Insert(0, new RaycastListenerData(callback, cameraType)); // 将新增的放在数组前面，如果后面新增射线片与新增的射线片都符合射线，则新增的优先
            }
            else
            {
                mListeners.Add(new RaycastListenerData(callback, cameraType));
            }
        }
    }

    /// <summary>
    /// 移除射线监听
    /// </summary>
    /// <param name="listener"></param>
    public void removeListener(INoticeRaycast listener)
    {
        // Only the first match from the end is removed; addListener keeps one entry per callback,
        // so that match is the only one.
        for (int i = mListeners.Count - 1; i >= 0; --i) // 找到要删除的listener并移除
        {
            if (mListeners[i].callback == listener)
            {
                mListeners.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// 通知射线射中对象的监听
    /// </summary>
    /// <param name="hit"></param>
    /// <returns></returns>
    public bool notice(RaycastHit hit, CAMERA_TYPE cameraType) // 通知射线检测器
    {
        bool hasCallback = false;
        // Every listener of the given camera is called even after one returns true, and the result
        // is true if any of them did.
        for (int i = 0; i < mListeners.Count; i++)
        {
            if (mListeners[i].cameraType == cameraType)
            {
                if (mListeners[i].callback.onRaycastHit(hit)) // 返回true时，表示调用了回调
                {
                    hasCallback = true;
                }
            }
        }
        return hasCallback;
    }

    /// <summary>
    /// 射线检测（需要传递一个射线），并返回是否检测成功，存储射线射中的对象
    /// </summary>
    /// <param name="ray"></param>
    /// <param name="hit"></param>
    /// <returns></returns>
    public bool raycast(Ray ray, out RaycastHit? hit)
    {
        hit = null;
        bool isHit = false;
        RaycastHit hit_tmp;
        // Casts with unlimited distance against the default layer mask.
        if (Physics.Raycast(ray, out hit_tmp)) // 射线检测
        {
            hit = hit_tmp;         // 没有射中对象时，Raycast时返回值为false，并且hit为空
            isHit = true;
        }
        return isHit;
    }

    public static Camera getCameraByType(CAMERA_TYPE cameraType)
    {
        Camera mCamera = null;
        // Any other camera type leaves the result null.
        switch (cameraType)
        {
            case CAMERA_TYPE.MAIN:
                mCamera = Camera.main;
                break;
            case CAMERA_TYPE.MAP:
                mCamera = GameMain.instance.mainCamera;
                break;
        }
        return mCamera;
    }

    /// <summary>
    /// 定义射线，进行射线检测
    /// </summary>
    /// <param name="camera"></param>
    /// <param name="hit"></param>
    /// <returns></returns>
    private bool raycastByCamera(CAMERA_TYPE cameraType, out RaycastHit? hit)
    {
        Camera camera = getCameraByType(cameraType);
        Vector3 touchPos = Vector3.zero;
        // A ray is cast only in the frame a touch begins: the first touch when it is alone, or the
        // second of two, so a second finger landing while the first is held aims at the second
        // finger.
        if ((Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began) ||
            (Input.touchCount == 2 && Input.touches[1].phase == TouchPhase.Began))
        {
            if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)
            {
                touchPos = (Vector3)Input.touches[0].position;
            }
            else if (Input.touchCount == 2 && Input.touches[1].phase == TouchPhase.Began)
            {
                touchPos = (Vector3)Input.touches[1].position;
            }
        }
        else
        {
            hit = null;
            return false;
        }

        Ray ray = camera.ScreenPointToRay(touchPos);
        return raycast(ray, out hit);
    }

    /// <summary>
    /// 更新全局射线检测
    /// </summary>
    public void update()
    {
        if (MapCreateMgr.Instance == null)
        {
            return;
        }
        if (Input.touchCount == 0)
        {
            return;
        }
        
        RaycastHit? hit;
        for (int i = 0; i < mListeners.Count; ++i) // 循环遍历所有射线监听器
        {
            raycastByCamera(mListeners[i].cameraType, out hit);            
            // A camera type is cast once per listener of that type. With two MAIN listeners that
            // both return false, the MAIN ray is cast twice and each listener is notified twice.
            if (hit != null && notice(hit.Value, mListeners[i].cameraType))
            {
                break;
            }
        }
    }

    /// <summary>
    /// Registrations in the order update tries them, with one entry per callback.
    /// </summary>
    private List<RaycastListenerData> mListeners = new List<RaycastListenerData>();
}
