/*
 * Parses hex text such as "FF00FF" or "FF00FF80" into a Unity Color: two hex digits per channel in
 * red, green, blue order, with alpha read from characters 7–8 when present and 255 otherwise.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;
using CS_Util;

namespace GallaVan
{
    public static class C_Extend_string0
    {
        /// <summary>
        /// 将字符串转换为颜色对象
        /// <para>FF00FF</para>
        /// <para>FF00FF00</para>
        /// </summary>
        /// <param name="colorText"></param>
        /// <returns></returns>
        public static Color S_SetColor(this Color color, string colorText)
        {
            short r = Convert.ToInt16(colorText.Substring(0, 2), 16);
            int g = Convert.ToInt16(colorText.Substring(2, 2), 16);
            int b = Convert.ToInt16(colorText.Substring(4, 2), 16);
            int a = 255;
            if (colorText.Length > 6)
            {
                a = Convert.ToInt16(colorText.Substring(6, 2), 16);
            }
            // Each channel is divided by 255f, so "FF8000" gives (1, about 0.502, 0, 1).
            return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }
    }
}
