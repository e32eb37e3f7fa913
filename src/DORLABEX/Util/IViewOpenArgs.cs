namespace DORLABEX.Util
{
    /// <summary>
    /// Marks an object that can be passed as the argument of a view's open.
    /// </summary>
    public interface IViewOpenArgs
    {
    }
}
