using UnityEngine;

namespace Pritaza
{
    public static class DebugEx
    {
        public static void Log(string message)
        {
            Debug.Log(message);
        }
    }
}
