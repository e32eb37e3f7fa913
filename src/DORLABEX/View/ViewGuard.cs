namespace DORLABEX.View
{
    /// <summary>
    /// 视图行为管理类。
    /// </summary>
    public class ViewGuard
    {
    }
}
