using UnityEngine;

public class QrcodeUtil 
{
    public static Texture2D ShowQrCode(string str, int width, int height)//总生成二维码函数
    {
        Texture2D encoded = new Texture2D(width, height);
        // DRAW THE ACTUAL ENCODING OF THE VALUE

        encoded.SetPixels32(GeneQrcode(str, width, height));
        encoded.Apply();
        return encoded;
    }

    static Color32[] GeneQrcode(string str, int width, int height)//生成二维码
    {
        return null;
    }


}
