/// <summary>
/// 技能,动作枚举与Animator中一致
/// </summary>
public enum AniType
{
    /// <summary>
    /// 无动作
    /// </summary>
    None = -1,
    /// <summary>
    /// 闲置动作
    /// </summary>
    Idle = 0,
    /// <summary>
    /// 跑
    /// </summary>
    Run = 1,
    /// <summary>
    /// 普通技能
    /// </summary>
    Skill = 2,
    /// <summary>
    /// 死亡
    /// </summary>
    Dead = 3,
    /// <summary>
    /// 站立
    /// </summary>
    Stand = 4,
    /// <summary>
    /// 被攻击
    /// </summary>
    Hit = 5
}
