using System;

namespace DORLABEX.Util
{
    public static class TimeUtil
    {
        /// <summary>
        /// Unix time in seconds to the local date and time.
        /// </summary>
        public static DateTime ConvertLongToDateTime(long unixSeconds)
        {
            return DateTimeOffset.FromUnixTimeSeconds(unixSeconds).LocalDateTime;
        }
    }
}
