/*
 * Sets the font size of every active Text that has Best Fit on and both overflow modes set to
 * Overflow, so its preferred width fits its rect width. It shrinks one point at a time down to the
 * minimum, then grows while more than 10 units are spare, up to the maximum. It keeps no state.
 */
using UnityEngine;
using UnityEngine.UI;
namespace GallaVan
{
    public class C_UGUI_Tools
    {
        /// <summary>
        /// 刷新最大尺寸
        /// </summary>
        public static void S_BatchRefreshTextSize()
        {
            // By default FindObjectsOfType returns only active objects, so inactive Texts are
            // skipped.
            Text[] textArr = Object.FindObjectsOfType<Text>();
            for (int i = 0; i < textArr.Length; i++)
            {
                if (textArr[i].resizeTextForBestFit && textArr[i].horizontalOverflow == HorizontalWrapMode.Overflow && textArr[i].verticalOverflow == VerticalWrapMode.Overflow)
                {
                    float maxWidth = textArr[i].rectTransform.rect.width;
                    while (textArr[i].preferredWidth > maxWidth && textArr[i].fontSize > textArr[i].resizeTextMinSize)
                    {
                        textArr[i].fontSize--;
                    }
                    // The 10-unit margin stops growth before it overflows: width 200 with a
                    // preferred width of 195 gives 205, which is not below 200, so the size stays.
                    while (textArr[i].preferredWidth + 10 < maxWidth)
                    {
                        if (textArr[i].resizeTextMaxSize <= textArr[i].fontSize)
                        {
                            break;
                        }
                        textArr[i].fontSize++;
                    }
                }
            }
        }
    }
}
