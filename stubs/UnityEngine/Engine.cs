// Stand-in of the Unity engine (../shared/engine.md): the frame loop, messages, scene loading and
// the host-side calls (Engine.Step, Asset, LoadScene, Clear, Set) that example/ and tests/ use in
// place of the editor and its scene files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        private static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        internal static float now;
        private const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Builds the scene of a build index; set by the host, called by Application.LoadLevel.</summary>
        public static Action<int> LoadScene;

        /// <summary>One frame of the given length: Start, FixedUpdate, Update, then the due Invoke calls.</summary>
        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            var frame = scene.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in frame.Where(b => Live(b) && started.Add(b)).ToList())
                Send(b, "Start");
            if (Time.timeScale != 0)
                foreach (var b in frame.Where(b => started.Contains(b)))
                    if (Live(b)) Send(b, "FixedUpdate");
            foreach (var b in frame.Where(b => started.Contains(b)))
                if (Live(b)) Send(b, "Update");
            foreach (var call in invokes.Where(i => i.Item3 <= now).ToList())
            {
                invokes.Remove(call);
                if (call.Item1.gameObject.in_scene) Send(call.Item1, call.Item2);
            }
        }

        /// <summary>Takes a built object out of the scene, as a prefab; Instantiate makes live copies.</summary>
        public static GameObject Asset(GameObject go)
        {
            foreach (var t in Tree(go.transform))
            {
                t.gameObject.in_scene = false;
                scene.Remove(t.gameObject);
            }
            return go;
        }

        /// <summary>An empty scene.</summary>
        public static void Clear()
        {
            foreach (var go in scene) go.in_scene = false;
            scene.Clear();
            kept.Clear();
            invokes.Clear();
        }

        /// <summary>Fills a serialized field by name, as a scene file does.</summary>
        public static void Set(Object target, string field, object value)
        {
            target.GetType().GetField(field, all).SetValue(target, value);
        }

        internal static void LoadLevel(int index)
        {
            var stay = kept.SelectMany(go => Tree(go.transform)).Select(t => t.gameObject).ToList();
            foreach (var go in scene.Except(stay)) go.in_scene = false;
            scene.RemoveAll(go => !stay.Contains(go));
            Application.loadedLevel = index;
            if (LoadScene != null) LoadScene(index);
        }

        internal static bool Live(Behaviour b)
        {
            return b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static IEnumerable<Transform> Tree(Transform t)
        {
            return new[] { t }.Concat(t.children.SelectMany(Tree));
        }

        internal static T Attach<T>(GameObject go, T c) where T : Component
        {
            c.gameObject = go;
            go.components.Add(c);
            return c;
        }

        /// <summary>Awake and OnEnable for a component new in the scene, where its object is active.</summary>
        internal static void Awaken(Component c)
        {
            if (c.gameObject.activeInHierarchy) { Send(c, "Awake"); Send(c, "OnEnable"); }
        }

        /// <summary>Calls a message by name, private or public, where the component has it.</summary>
        internal static void Send(Component c, string method, params object[] args)
        {
            var m = c.GetType().GetMethods(all).FirstOrDefault(i => i.Name == method && i.GetParameters().Length == args.Length);
            if (m != null) m.Invoke(c, args);
        }

        internal static Transform Copy(Transform source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.gameObject.tag, active = source.gameObject.active };
            map[source.gameObject] = go;
            map[source] = go.transform;
            go.transform.parent = parent;
            go.transform.localPosition = source.localPosition;
            go.transform.localRotation = source.localRotation;
            go.transform.localScale = source.localScale;
            foreach (var c in source.gameObject.components.Skip(1))
                map[c] = Attach(go, (Component)Activator.CreateInstance(c.GetType()));
            foreach (var child in source.children)
                Copy(child, go.transform, map);
            return go.transform;
        }

        /// <summary>Copies a component's fields; one that points into the original's hierarchy points into the copy's.</summary>
        internal static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
        {
            for (var type = source.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var f in type.GetFields(all | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(source);
                    if (value is Object && map.ContainsKey((Object)value))
                        value = map[(Object)value];
                    else if (value is Array && typeof(Object).IsAssignableFrom(value.GetType().GetElementType()))
                    {
                        var array = (Array)((Array)value).Clone();
                        for (int i = 0; i < array.Length; i++)
                            if (array.GetValue(i) != null && map.ContainsKey((Object)array.GetValue(i)))
                                array.SetValue(map[(Object)array.GetValue(i)], i);
                        value = array;
                    }
                    f.SetValue(copy, value);
                }
        }
    }

    public static class Time {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Application {
        public static int loadedLevel;

        public static void LoadLevel(int index)
        {
            Engine.LoadLevel(index);
        }
    }

    public static class Resources {
        /// <summary>A blank prefab named path where Resources/path.prefab ships beside the program, else null.</summary>
        public static Object Load(string path)
        {
            if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab")))
                return null;
            return Engine.Asset(new GameObject(path));
        }
    }

    public static class Debug {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute {
    }
}
