// Stand-in for the engine (UnityEngine.Events): callbacks and events.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        /// <summary>
        /// No AddListener here, so Invoke calls nothing.
        /// </summary>
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}
