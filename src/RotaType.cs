/// <summary>
/// 角色朝向类型
/// </summary>
public enum RotaType
{
    /// <summary>
    /// 面向主摄像机
    /// </summary>
    RotaByMainCamera = 0,
    /// <summary>
    /// 面向父对象localRotation字段
    /// </summary>
	parentLocalRotation = 1,
}
