namespace Mowing.Msg
{
    /// <summary>
    /// Key of MsgCenter's events and data cache. No member is named by the game yet; callers may
    /// use any value of the enum.
    /// </summary>
    public enum DataEventType
    {
    }
}
