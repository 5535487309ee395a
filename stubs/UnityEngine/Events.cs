// Stands in for the Unity engine's events (UnityEngine.Events): listeners added in code, invoked in order.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal readonly List<UnityAction> _calls = new List<UnityAction>();
        public void RemoveAllListeners() => _calls.Clear();
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => _calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction a in _calls.ToArray()) a();
        }
    }
}
