// Stand-in for the Unity engine's UnityEvent and UnityAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // Listeners added at run time; a clone made by Instantiate starts with none, as in Unity.
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_Calls = new List<Delegate>();
        /// <summary>
        /// This stub has no Inspector-set listeners, so this clears all; Unity's removes only
        /// run-time listeners.
        /// </summary>
        public void RemoveAllListeners() { m_Calls.Clear(); }
        internal void Each<T>(Action<T> call) where T : Delegate
        {
            foreach (Delegate d in m_Calls.ToArray())
            {
                try { call((T)d); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
        public void Invoke() { Each<UnityAction>(a => a()); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }
        public void Invoke(T0 arg0) { Each<UnityAction<T0>>(a => a(arg0)); }
    }
}
