// Stand-in for the Unity engine's events (UnityEngine.Events) and pointer handlers
// (UnityEngine.EventSystems).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// One entry of the editor's OnClick list: a target, a public method and an optional string,
    /// int, float or bool argument, written as text.
    /// </summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public string argument;

        internal void Invoke()
        {
            if (target == null)
            {
                return;
            }
            int arity = argument == null ? 0 : 1;
            var kinds = new[] { typeof(string), typeof(int), typeof(float), typeof(bool) };
            MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == arity
                    && (arity == 0 || kinds.Contains(m.GetParameters()[0].ParameterType)));
            if (method == null)
            {
                Debug.LogError("no method " + methodName + " on " + target);
                return;
            }
            object[] arguments = arity == 0 ? null
                : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            Host.Call(method, target, arguments);
        }
    }

    [Serializable]
    public class UnityEvent
    {
        [SerializeField]
        List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        /// <summary>
        /// What the editor's OnClick list holds; serialized, so a clone calls the clone of its
        /// target.
        /// </summary>
        public void AddPersistentListener(Object target, string methodName, string argument = null)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        /// <summary>
        /// The persistent calls first, then the listeners added at run time.
        /// </summary>
        public void Invoke()
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                call.Invoke();
            }
            foreach (UnityAction listener in listeners.ToArray())
            {
                try
                {
                    listener();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
