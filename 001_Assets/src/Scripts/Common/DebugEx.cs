/*
 * Passes messages to Unity's log only once LogManager has been enabled.
 */
using UnityEngine;

namespace Pritaza
{
    public static class DebugEx
    {
        public static void Log(string message)
        {
            if (LogManager.IsEnabled())
            {
                Debug.Log(message);
            }
        }
    }
}
