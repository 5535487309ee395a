using UnityEngine;

namespace Pritaza
{
    // switch of the studio's debug log (DebugEx)
    public static class LogManager
    {
        private static bool _Enabled = false;

        public static void DoEnabled()
        {
            _Enabled = true;
        }

        public static bool IsEnabled()
        {
            return _Enabled;
        }
    }

    // in-game log console ("UILog"), its "Button" opens the log view
    public class LogController : MonoBehaviour
    {
        private static LogController _Instance = null;

        public static LogController GetInstance()
        {
            return _Instance;
        }

        protected void Awake()
        {
            _Instance = this;
        }

        public void DoEnabled(bool enabled)
        {
            transform.Find("Button").gameObject.SetActive(enabled);
        }
    }
}
