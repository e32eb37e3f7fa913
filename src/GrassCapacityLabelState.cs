/// <summary>
/// 搭载草料可视化状态
/// </summary>
public enum GrassCapacityLabelState
{
    /// <summary>
    /// 空载
    /// </summary>
    Null = 0,
    /// <summary>
    /// 不足50%
    /// </summary>
    Low,
    /// <summary>
    /// 半载
    /// </summary>
    Half,
    /// <summary>
    /// 满载
    /// </summary>
    Full
}
