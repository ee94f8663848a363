// Stand-in for UnityEngine.Events and UnityEngine.EventSystems: UnityEvent with runtime listeners,
// and the pointer-click interface that a tap reaches. Not Unity.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> _Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => _Calls.Add(call);
        public void RemoveListener(UnityAction call) => _Calls.Remove(call);
        public void RemoveAllListeners() => _Calls.Clear();
        public void Invoke() { foreach (var call in _Calls.ToArray()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> _Calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => _Calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => _Calls.Remove(call);
        public void RemoveAllListeners() => _Calls.Clear();
        public void Invoke(T0 arg0) { foreach (var call in _Calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Unlike Unity's, this PointerEventData carries no data, such as a position or a button.
    /// </summary>
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
