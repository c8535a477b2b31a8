// Stand-in for the Unity engine's player loop: the loaded scene, the messages to scripts,
// coroutines, Instantiate and Destroy. The calls a host makes (load the scene, run a frame, run
// for some seconds, press a key, read whether the program quit) are its public members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Every frame adds exactly 0.02 s of game time, while engine frames vary in length. So
        /// Run(1) runs 50 frames, and a WaitForSeconds(0.05) yielded when Now is 0.1 resumes on the
        /// first frame whose Now reaches 0.15: frames 6, 7 and 8 bring Now to 0.12, 0.14 and 0.16,
        /// so it resumes on the third frame after.
        /// </summary>
        const double FrameTime = 0.02;

        static List<GameObject> roots = new List<GameObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Object> destroyAtEndOfFrame = new List<Object>();
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static List<Action> replies = new List<Action>();
        static int frame;

        internal static KeyCode pressedKey = KeyCode.None;

        internal static double Now
        {
            get { return frame * FrameTime; }
        }

        /// <summary>
        /// The root objects of the loaded scene, in order.
        /// </summary>
        public static IReadOnlyList<GameObject> Roots
        {
            get { return roots; }
        }

        public static bool HasQuit
        {
            get { return Application.quitting; }
        }

        /// <summary>
        /// Loads root objects into the scene; the active ones wake up at once.
        /// </summary>
        public static void Load(params GameObject[] sceneRoots)
        {
            foreach (GameObject root in sceneRoots)
            {
                AddRoot(root);
            }
            foreach (GameObject root in sceneRoots)
            {
                Sync(root);
            }
        }

        /// <summary>
        /// The key counts as pressed during the next frame only.
        /// </summary>
        public static void Press(KeyCode key)
        {
            pressedKey = key;
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !HasQuit; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            frame++;
            Action[] arrived = replies.ToArray();
            replies.Clear();
            foreach (Action reply in arrived)
            {
                reply();
            }
            var scripts = Live().SelectMany(go => go.components.OfType<MonoBehaviour>().ToArray()).ToList();
            foreach (MonoBehaviour script in scripts)
            {
                if (script.isOn && !script.started)
                {
                    script.started = true;
                    if (Send(script, "Start") is IEnumerator routine)
                    {
                        script.StartCoroutine(routine);
                    }
                }
            }
            // FixedUpdate is sent exactly once per frame, just before Update. The engine instead
            // runs it on its own fixed step, zero or more times per frame.
            foreach (string message in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour script in scripts)
                {
                    if (script.isOn)
                    {
                        Send(script, message);
                    }
                }
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.done && frame >= coroutine.resumeFrame && Now >= coroutine.resumeTime - 1e-6)
                {
                    Advance(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.done);
            Object[] dying = destroyAtEndOfFrame.ToArray();
            destroyAtEndOfFrame.Clear();
            foreach (Object obj in dying)
            {
                DestroyNow(obj);
            }
            pressedKey = KeyCode.None;
        }

        /// <summary>
        /// A service's reply over the network: it arrives at the start of the next frame.
        /// </summary>
        internal static void Reply(Action reply)
        {
            replies.Add(reply);
        }

        /// <summary>
        /// The active objects of the scene, parents before their children.
        /// </summary>
        internal static IEnumerable<GameObject> Live()
        {
            return roots.ToArray().SelectMany(root => Tree(root, true));
        }

        static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly)
        {
            if (activeOnly && !go.activeSelf)
            {
                yield break;
            }
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
            {
                foreach (GameObject inner in Tree(child.gameObject, activeOnly))
                {
                    yield return inner;
                }
            }
        }

        internal static void AddRoot(GameObject go)
        {
            go.loaded = true;
            roots.Add(go);
        }

        internal static void Detach(GameObject go)
        {
            if (go.transform.parent != null)
            {
                go.transform.parent.children.Remove(go.transform);
            }
            else
            {
                roots.Remove(go);
            }
        }

        /// <summary>
        /// Sends Awake, OnEnable and OnDisable through the subtree as its objects enter or leave
        /// the active scene.
        /// </summary>
        internal static void Sync(GameObject go)
        {
            foreach (GameObject inner in Tree(go, false).ToArray())
            {
                foreach (MonoBehaviour script in inner.components.OfType<MonoBehaviour>().ToArray())
                {
                    Refresh(script);
                }
            }
        }

        internal static void Refresh(MonoBehaviour script)
        {
            GameObject go = script.gameObject;
            if (script.destroyed || go == null)
            {
                return;
            }
            bool live = go.InScene && go.activeInHierarchy;
            if (live && !script.awoken)
            {
                script.awoken = true;
                Send(script, "Awake");
                live = !script.destroyed && go.InScene && go.activeInHierarchy;
            }
            if (live && script.enabled && !script.isOn)
            {
                script.isOn = true;
                Send(script, "OnEnable");
            }
            else if ((!live || !script.enabled) && script.isOn)
            {
                script.isOn = false;
                Send(script, "OnDisable");
            }
            if (!live)
            {
                StopCoroutines(script);
            }
        }

        /// <summary>
        /// Calls the method of that name on the most derived type that declares it, of any access.
        /// An exception is printed and the game goes on, as in the engine.
        /// </summary>
        static object Send(MonoBehaviour script, string message)
        {
            var key = (script.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = script.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            return method == null ? null : Call(method, script, null);
        }

        internal static object Call(MethodInfo method, object target, object[] arguments)
        {
            try
            {
                return method.Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (coroutine.owner == owner)
                {
                    coroutine.done = true;
                }
            }
        }

        /// <summary>
        /// Runs the coroutine to its next yield: null waits a frame, WaitForSeconds waits game
        /// time, and a yielded IEnumerator runs to its end first.
        /// </summary>
        static void Advance(Coroutine coroutine)
        {
            while (!coroutine.done && coroutine.routines.Count > 0)
            {
                IEnumerator top = coroutine.routines.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    break;
                }
                if (!more)
                {
                    coroutine.routines.Pop();
                    continue;
                }
                if (top.Current is IEnumerator inner)
                {
                    coroutine.routines.Push(inner);
                    continue;
                }
                coroutine.resumeFrame = frame + 1;
                coroutine.resumeTime = top.Current is WaitForSeconds wait ? Now + wait.seconds : 0;
                return;
            }
            coroutine.done = true;
        }

        /// <summary>
        /// Clones the whole hierarchy under the original's GameObject and copies every serialized
        /// field. References inside the hierarchy point at the clones; the clone enters the scene
        /// at the root and wakes up there when it is active.
        /// </summary>
        internal static T Clone<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            AddRoot(copy);
            Sync(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { activeSelf = source.activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component component in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                go.Attach(clone);
                map[component] = clone;
            }
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != typeof(Component) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    bool serialized = (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        && !field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly;
                    if (serialized && TryCopy(field.FieldType, field.GetValue(source), map, out object value))
                    {
                        field.SetValue(target, value);
                    }
                }
            }
        }

        /// <summary>
        /// Arrays and lists are copied element by element, and a null one becomes empty; a
        /// [Serializable] class is copied field by field. Other classes are not serialized.
        /// </summary>
        static bool TryCopy(Type type, object value, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value != null && map.TryGetValue((Object)value, out Object mapped))
                {
                    copy = mapped;
                }
                return true;
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = type.IsArray ? Array.CreateInstance(element, (value as ICollection)?.Count ?? 0) : (IList)Activator.CreateInstance(type);
                int index = 0;
                foreach (object item in (IEnumerable)value ?? Array.Empty<object>())
                {
                    object itemCopy = TryCopy(element, item, map, out object copied) ? copied : item;
                    if (type.IsArray)
                    {
                        list[index++] = itemCopy;
                    }
                    else
                    {
                        list.Add(itemCopy);
                    }
                }
                copy = list;
                return true;
            }
            // Every value type is copied whole, so a field whose struct type lacks [Serializable]
            // keeps its value in the clone. The engine would leave such a field at its default.
            if (type.IsValueType || type == typeof(string))
            {
                return true;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly)
            {
                copy = Activator.CreateInstance(type);
                if (value != null)
                {
                    CopyFields(value, copy, map);
                }
                return true;
            }
            return false;
        }

        internal static void DestroyLater(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !destroyAtEndOfFrame.Contains(obj))
            {
                destroyAtEndOfFrame.Add(obj);
            }
        }

        /// <summary>
        /// A destroyed GameObject takes its children with it: OnDisable, then OnDestroy for what
        /// had woken up. Destroying a component removes that component only.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                GameObject[] tree = Tree(go, false).ToArray();
                MonoBehaviour[] scripts = tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
                foreach (MonoBehaviour script in scripts)
                {
                    Disable(script);
                }
                foreach (MonoBehaviour script in scripts)
                {
                    if (script.awoken)
                    {
                        Send(script, "OnDestroy");
                    }
                }
                Detach(go);
                foreach (GameObject inner in tree)
                {
                    inner.destroyed = true;
                    inner.components.ForEach(c => c.destroyed = true);
                }
            }
            else if (obj is Component component && !(obj is Transform))
            {
                if (component is MonoBehaviour script)
                {
                    Disable(script);
                    if (script.awoken)
                    {
                        Send(script, "OnDestroy");
                    }
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            else
            {
                // A Transform also reaches this branch. It is only marked destroyed and stays on
                // its GameObject, whereas the engine refuses to destroy a Transform and logs an
                // error.
                obj.destroyed = true;
            }
        }

        static void Disable(MonoBehaviour script)
        {
            if (script.isOn)
            {
                script.isOn = false;
                Send(script, "OnDisable");
            }
            StopCoroutines(script);
        }
    }
}
