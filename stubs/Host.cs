// The host side of the Unity stand-in: what the editor and the player loop would do. It registers a scene's
// builder by name and loads it, runs frames (Start, physics, Update, coroutines, Invoke, destruction, finished
// remote config fetches, scene loads), and takes the mouse, keys and screen from the program that drives it
// (example/ and the tests).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Firebase.RemoteConfig;
using Facebook.Unity;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static string pendingScene;
        static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static List<MonoBehaviour> _loading;
        static bool _mouse;
        static HashSet<KeyCode> _keys = new HashSet<KeyCode>();

        /// <summary>Every line that Debug.Log printed.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>Exceptions that scripts threw; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>How many scenes have been loaded.</summary>
        public static int Loads { get; private set; }

        public static void Register(string scene, Action builder) => Scenes[scene] = builder;

        /// <summary>The scene's objects go (not those kept on load), then its builder runs; Awake follows for all it made.</summary>
        public static void LoadScene(string scene)
        {
            pendingScene = null;
            foreach (var root in objects.Where(o => o.transform.parent is null && !o.keptOnLoad).ToList())
                Kill(root);
            Loads++;
            _loading = new List<MonoBehaviour>();
            Scenes[scene]();
            var woken = _loading;
            _loading = null;
            foreach (var behaviour in woken)
                if (Alive(behaviour))
                    Call(behaviour, "Awake");
                else
                    behaviour.awoken = false;
        }

        public static void Frame(float seconds = 1f / 60f)
        {
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += seconds;
            Input.wasHeld = Input.held;
            Input.held = _mouse;
            Input.up = Input.down;
            Input.down = _keys;
            _keys = new HashSet<KeyCode>();

            foreach (var behaviour in Live<MonoBehaviour>().Where(b => !b.started).ToList())
                if (Alive(behaviour) && !Doomed(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            Physics.Step(Time.deltaTime);
            foreach (var behaviour in Live<MonoBehaviour>().Where(b => b.started).ToList())
                if (Alive(behaviour))
                    Call(behaviour, "Update");
            foreach (var coroutine in coroutines.ToList())
                if (Alive(coroutine.owner))
                    coroutine.Resume();
                else
                    coroutine.done = true;
            coroutines.RemoveAll(c => c.done);
            foreach (var call in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (Alive(call.target))
                    Call(call.target, call.method);
            }

            foreach (var obj in doomed.ToList())
                if (obj is GameObject go)
                    Kill(go);
                else if (obj is Component component)
                {
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                }
            doomed.Clear();
            FirebaseRemoteConfig.FinishFetches();
            if (pendingScene != null)
                LoadScene(pendingScene);
        }

        public static void SetMouse(Vector3 screenPosition, bool pressed)
        {
            Input.mousePosition = screenPosition;
            _mouse = pressed;
        }

        /// <summary>The key is down on the next frame and up on the one after.</summary>
        public static void PressKey(KeyCode key) => _keys.Add(key);

        public static void SetScreen(int width, int height, float dpi)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.dpi = dpi;
        }

        /// <summary>A fresh start of the engine and of the SDK stand-ins, as when the app is launched again.</summary>
        public static void Reset()
        {
            foreach (var root in objects.Where(o => o.transform.parent is null).ToList())
                Kill(root);
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            pendingScene = null;
            Loads = 0;
            Time.time = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1;
            Input.held = Input.wasHeld = _mouse = false;
            Input.down.Clear();
            Input.up.Clear();
            _keys.Clear();
            Log.Clear();
            Errors.Clear();
            Physics.Reset();
            FirebaseRemoteConfig.Reset();
            MoPubManager.Reset();
            FB.Reset();
        }

        /// <summary>Components of type T on live objects that are active in the hierarchy.</summary>
        public static IEnumerable<T> Live<T>() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>())
                .Where(c => !(c is Behaviour b) || b.enabled);

        internal static bool Alive(Component c) => c != null && c.gameObject.activeInHierarchy;

        // Destroyed in its Awake (or before its first frame): it goes at the frame's end without a Start or Update.
        static bool Doomed(Component c)
        {
            for (var t = c.transform; !(t is null); t = t._parent)
                if (doomed.Contains(t.gameObject))
                    return true;
            return doomed.Contains(c);
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken || !behaviour.gameObject.activeInHierarchy)
                return;
            behaviour.awoken = true;
            if (_loading != null)
                _loading.Add(behaviour);
            else
                Call(behaviour, "Awake");
        }

        internal static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToList())
                Wake(behaviour);
            foreach (var child in go.transform.children.ToList())
                WakeTree(child.gameObject);
        }

        internal static void SendMessage(GameObject go, string message, object argument)
        {
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToList())
                if (Alive(behaviour) && behaviour.enabled && behaviour.awoken)
                    Call(behaviour, message, argument);
        }

        internal static void Call(object target, string method, params object[] args)
        {
            try
            {
                Method(target.GetType(), method, args.Length)?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Fail(e.InnerException);
            }
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (Methods.TryGetValue((type, name, parameters), out var found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return Methods[(type, name, parameters)] = found;
        }

        internal static void Fail(Exception e)
        {
            Errors.Add(e);
            Debug.LogError(e);
        }

        static void Kill(GameObject go)
        {
            go.destroyed = true;
            foreach (var component in go.components)
                component.destroyed = true;
            foreach (var child in go.transform.children.ToList())
                Kill(child.gameObject);
            go.transform._parent?.children.Remove(go.transform);
            objects.Remove(go);
        }

        /// <summary>Instantiate: copies the hierarchy and its components' serialized (public) fields, pointing
        /// references inside the copied hierarchy at the copies, then wakes the copies.</summary>
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            var copy = Copy(source, copies);
            copy.name = source.name + "(Clone)";
            foreach (var pair in copies.Where(p => p.Key is Component))
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        if (!field.IsInitOnly && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                            field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), copies));
            if (!(parent is null))
                copy.transform.SetParent(parent, false);
            WakeTree(copy);
            return (T)copies[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            {
                layer = source.layer,
                active = false
            };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(clone);
                copies[component] = clone;
            }
            foreach (var child in source.transform.children)
                Copy(child.gameObject, copies).transform.SetParent(copy.transform, false);
            copy.active = source.active;
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object obj && copies.TryGetValue(obj, out var copy))
                return copy;
            if (!(value is Array array))
                return value;
            var result = (Array)array.Clone();
            for (int i = 0; i < result.Length; i++)
                result.SetValue(Remap(array.GetValue(i), copies), i);
            return result;
        }
    }
}
