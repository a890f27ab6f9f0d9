/// <summary>
/// Audio categories, with Node as -1, BGM as 0, and Effect through PlayMon as 1 to 4.
/// </summary>
public enum PlayAudioType
{
    Node = -1,
    BGM = 0,
    Effect = 1,
    UI,
    Role,
    PlayMon,

}
