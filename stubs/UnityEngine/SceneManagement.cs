// Stand-in for Unity's UnityEngine.SceneManagement, UnityEngine.Events and UnityEngine.EventSystems
// (not available here): screens load from the layouts registered with Engine, at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene(Engine.ActiveScene); }
        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode) { sceneLoaded?.Invoke(scene, mode); }
        internal static void RaiseUnloaded(Scene scene) { sceneUnloaded?.Invoke(scene); }

        internal static void ClearListeners()
        {
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> calls = new List<Delegate>();
        readonly List<PersistentCall> persistentCalls = new List<PersistentCall>();

        class PersistentCall
        {
            public Object target;
            public string methodName;
            public object[] arguments;
        }

        /// <summary>
        /// A call set in a screen's layout, as the editor stores it: a method of an object, with fixed
        /// arguments or, given none, the event's own. Instantiate binds it to the copied object.
        /// </summary>
        public void AddPersistentListener(Object target, string methodName, params object[] arguments)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, arguments = arguments });
        }

        public void RemoveAllListeners() { calls.Clear(); }

        /// <summary>A copy for Instantiate: a listener on an object inside the copy is bound to its copy.</summary>
        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            // Runtime listeners are copied too, rebound to copied targets; Unity's Instantiate
            // copies only the persistent calls, so a copy there starts with none of the listeners
            // added by AddListener.
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (Delegate d in calls)
                copy.calls.Add(d.Target != null && map.ContainsKey(d.Target) ? Delegate.CreateDelegate(d.GetType(), map[d.Target], d.Method) : d);
            foreach (PersistentCall call in persistentCalls)
                copy.persistentCalls.Add(new PersistentCall
                {
                    target = map.ContainsKey(call.target) ? (Object)map[call.target] : call.target,
                    methodName = call.methodName,
                    arguments = call.arguments.Select(a => a != null && map.ContainsKey(a) ? map[a] : a).ToArray()
                });
            return copy;
        }

        protected void Raise(params object[] args)
        {
            foreach (PersistentCall call in persistentCalls.ToList())
            {
                object[] arguments = call.arguments.Length > 0 ? call.arguments : args;
                MethodInfo method = Fitting(call, arguments);
                if (method == null && call.arguments.Length == 0)
                {
                    arguments = new object[0];
                    method = Fitting(call, arguments);
                }
                Engine.Safe(() => Invoke(method, call.target, arguments));
            }
            foreach (Delegate d in calls.ToList()) Engine.Safe(() => d.DynamicInvoke(args));
        }

        static MethodInfo Fitting(PersistentCall call, object[] arguments)
        {
            return call.target.GetType().GetMethods().FirstOrDefault(m => m.Name == call.methodName
                && m.GetParameters().Length == arguments.Length
                && m.GetParameters().Select((p, i) => arguments[i] == null || p.ParameterType.IsInstanceOfType(arguments[i])).All(ok => ok));
        }

        static void Invoke(MethodInfo method, object target, object[] arguments)
        {
            if (method == null) throw new MissingMethodException("No listener method fits the call");
            try
            {
                method.Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void Invoke() { Raise(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { Raise(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// An empty component here, where Unity's EventSystem sends pointer, touch and key input to the
    /// UI.
    /// </summary>
    public class EventSystem : MonoBehaviour { }
}
