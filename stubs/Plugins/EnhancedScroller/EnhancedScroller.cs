// Stand-in for EnhancedUI.EnhancedScroller (EnhancedScroller, EnhancedScrollerCellView; plug-in stand-in;
// see README): only the two types that the delegate files in src/EnhancedUI and src/EnhancedScrollerDemos name.
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScrollerCellView : MonoBehaviour
    {
    }

    public class EnhancedScroller : MonoBehaviour
    {
    }
}
