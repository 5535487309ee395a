using UnityEngine;

namespace Pritaza
{
    public static class LogManager
    {
        public static void DoEnabled()
        {
            Debug.unityLogger.logEnabled = true;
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
