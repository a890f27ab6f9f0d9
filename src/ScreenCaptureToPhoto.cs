/*
 * Captures the main camera into a texture and writes it to disk as JPEG-encoded bytes under a
 * timestamped file name. On Android, the texture, name and album directory go into static fields.
 * If permission is missing, a callback registered with the album helper can then finish the save
 * once permission is granted. On other platforms the file goes to the persistent data path. Errors
 * thrown during a save are caught and logged, not rethrown.
 */
using System;
using System.IO;
using UnityEngine;
using com.zenveren.common;

public class ScreenCaptureToPhoto
{
    private static Texture2D texture2D;
    private static string name;
    private static string photoPath;
    public static void S_ScreenCaptureToPhoto()
    {
        Texture2D texture2D = CaptureCamera(Camera.main, new Rect(0, 0, Screen.width, Screen.height));
        string photoName = string.Format("{0}_账号截图", Application.productName);
        S_SavePic(texture2D, photoName);
    }
    /// <summary>
    /// 保存图片
    /// </summary>
    public static void S_SavePic(Texture2D texture2D, string name)
    {
        try
        {
            if (Application.platform == RuntimePlatform.Android)
                S_SavePicAndroid(texture2D, name);
            else
                S_SavePicPC(texture2D, name);
        }
        catch (Exception e)
        {
            Debug.LogErrorFormat("图片保存出错.." + e.Message + "__" + e.StackTrace);
        }
    }

    private static void S_SavePicIOS(Texture2D texture2D, string name)
    {
        Debug.LogFormat("IOS相册目录.......");
        byte[] bytes = texture2D.EncodeToJPG();
        int length = bytes.Length;
        string dataString = DateTime.Now.ToString("yyyy.MM.dd_HH.mm.ss");
        FileStream fileStream = new FileInfo(string.Format("{0}/{1}_{2}.png", Application.persistentDataPath, name, dataString)).Create();
        fileStream.Write(bytes, 0, length);
        fileStream.Close();
        fileStream.Dispose();
    }

    /// <summary>
    /// The fields are set before the permission check because the deferred callback reads them
    /// later instead of receiving parameters.
    /// </summary>
    private static void S_SavePicAndroid(Texture2D texture2D0, string name0)
    {
        texture2D = texture2D0;
        name = name0;
        photoPath = C_PhotoAlbumActivity.GetInstamce().S_getAlbumStorageDir();
        if (!C_PhotoAlbumActivity.isPermit)
        {
            Debug.Log("用户拒绝权限...无法保存相册.....需要再次申请权限.");
            // The callback saves only if permission is now granted. S_Init runs after the callback
            // is registered, to ask for permission again.
            C_PhotoAlbumActivity.S_SetCallback((type, typeName, msgs) => {
                if (C_PhotoAlbumActivity.isPermit)
                {
                    S_SavePicAndroid0();
                }
            });
            C_PhotoAlbumActivity.GetInstamce().S_Init();
            return;
        }

        S_SavePicAndroid0();
    }

    private static void S_SavePicAndroid0()
    {
        string fullPath = S_GetFullPath(photoPath, name);
        byte[] bytes = texture2D.EncodeToJPG();
        File.WriteAllBytes(fullPath, bytes);
        C_PhotoAlbumActivity.GetInstamce().S_refreshImagePath(fullPath);
        // Only the Android path destroys the texture after writing it. The PC path leaves the
        // texture with the caller.
        try {
            GameObject.Destroy(texture2D);
        }
        catch (Exception e) {
            Debug.LogErrorFormat("销毁内存中的图片出错......{0}...{1}", e.Message, e.StackTrace);
        }
    }

    private static string S_GetFullPath(string path, string name)
    {
        // The millisecond part of the timestamp keeps two saves made in the same second from
        // getting the same path.
        string dataString = DateTime.Now.ToString("yyyy.MM.dd_HH.mm.ss.fff");
        string fullPath = string.Format("{0}/{1}_{2}.png", path, name, dataString);
        Debug.LogFormat("相册照片fullPath.........{0}", fullPath);
        return fullPath;
    }
    /// <summary>
    /// 保存到自己游戏目录
    /// </summary>
    private static void S_SavePicPC(Texture2D texture2D, string name)
    {
        string fullPath = S_GetFullPath(Application.persistentDataPath, name);
        byte[] bytes = texture2D.EncodeToJPG();
        File.WriteAllBytes(fullPath, bytes);
    }

    /// <summary>
    /// 获取图片
    /// </summary>
    public static Texture2D GetPicture(string path)
    {
        byte[] bytes = File.ReadAllBytes(path);
        // The 2x2 size is only an initial size, because LoadImage resizes the texture to the
        // decoded image's dimensions.
        var texture2D = new Texture2D(2, 2);
        texture2D.LoadImage(bytes);
        texture2D.Apply();
        return texture2D;
    }
    /// <summary>
    /// 截取当前摄像机的图
    /// </summary>
    public static Texture2D CaptureCamera()
    {
        return CaptureCamera(Camera.main, new Rect(0, 0, Screen.width, Screen.height));
    }

    /// <summary>
    /// Renders the camera once into a temporary RenderTexture sized to rect, then makes it active
    /// so that ReadPixels copies from it into an RGB24 texture. Next it clears the camera target
    /// and the active texture, so later rendering goes back to the screen, and destroys the
    /// temporary target. The caller owns the returned texture.
    /// </summary>
    public static Texture2D CaptureCamera(Camera camera, Rect rect)
    {
        RenderTexture renderTexture = new RenderTexture((int)rect.width, (int)rect.height, 0);
        camera.targetTexture = renderTexture;
        camera.Render();
        RenderTexture.active = renderTexture;
        Texture2D texture2D = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        texture2D.ReadPixels(rect, 0, 0);
        texture2D.Apply();

        camera.targetTexture = null;
        RenderTexture.active = null;
        GameObject.Destroy(renderTexture);
        return texture2D;
    }
}
