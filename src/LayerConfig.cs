using UnityEngine;

public class LayerConfig : MonoBehaviour
{
    /// <summary>
    /// Each layer is stored twice: the index from NameToLayer, and a one-bit mask made by shifting
    /// 1 left by that index, for calls that take a layer mask. An index of 8 gives a mask of 256.
    /// </summary>
    public static int DefaultMask = 1 << LayerMask.NameToLayer("Default");
    public static int Default = LayerMask.NameToLayer("Default");
    public static int UI3dMask = 1 << LayerMask.NameToLayer("UI3d");
    public static int UI3d = LayerMask.NameToLayer("UI3d");
    public static int UIMask = 1 << LayerMask.NameToLayer("UI");
    public static int UI = LayerMask.NameToLayer("UI");
    public static int PlayerMask = 1 << LayerMask.NameToLayer("player");
    public static int Player = LayerMask.NameToLayer("player");
    public static int MosnterMask = 1 << LayerMask.NameToLayer("monster");
    public static int Mosnter = LayerMask.NameToLayer("monster");
    public static int EffectsMask = 1 << LayerMask.NameToLayer("effects");
    public static int Effects = LayerMask.NameToLayer("effects");
    /// <summary>
    /// If a name is not defined, NameToLayer returns -1. C# keeps only the low five bits of the
    /// shift count, so the mask becomes 1 &lt;&lt; 31, which is int.MinValue.
    /// </summary>
    public static int HideMask = 1 << LayerMask.NameToLayer("Hide");
    public static int Hide = LayerMask.NameToLayer("Hide");
}
