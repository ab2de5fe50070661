// Stand-in for the Unity engine, not the engine: only what the game's scripts and the host call.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Listeners run on a copy of the list, so one may remove itself while it runs.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call) {
            _calls.Add(call);
        }

        public void RemoveListener(UnityAction call) {
            _calls.Remove(call);
        }

        public void Invoke() {
            foreach (UnityAction call in _calls.ToArray()) {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) {
            _calls.Add(call);
        }

        public void Invoke(T0 arg0) {
            foreach (UnityAction<T0> call in _calls.ToArray()) {
                call(arg0);
            }
        }
    }
}
