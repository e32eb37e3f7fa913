using UnityEngine;

namespace DORLABEX.Util
{
    public static class AppUtil
    {
        /// <summary>
        /// Quits the application.
        /// </summary>
        public static void Terminate()
        {
            Application.Quit();
        }
    }
}
