// Stand-in of the Unity engine (../shared/engine.md): the scene's objects, components and
// transforms, only as far as the scripts in src/ use them. No renderer and no physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        public virtual string name { get; set; }

        /// <summary>
        /// Only null converts to false here, while Unity also treats a destroyed object as false.
        /// </summary>
        public static implicit operator bool(Object o) { return o != null; }

        public static Object Instantiate(Object original)
        {
            var source = (GameObject)original;
            return Instantiate(original, source.transform.position, source.transform.rotation);
        }

        /// <summary>
        /// The copy keeps the source's name, while Unity appends "(Clone)". An original that is not
        /// a GameObject throws an invalid cast here, unlike Unity.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Engine.Copy(((GameObject)original).transform, null, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                Engine.CopyFields(pair.Key, pair.Value, map);
            copy.position = position;
            copy.rotation = rotation;
            foreach (var c in map.Values.OfType<Component>().ToList())
                Engine.Awaken(c);
            return copy.gameObject;
        }

        public static T FindObjectOfType<T>()
        {
            foreach (var go in Engine.scene.ToList())
                if (go.activeInHierarchy && go.GetComponent<T>() != null)
                    return go.GetComponent<T>();
            return default(T);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Engine.kept.Add((GameObject)target);
        }
    }

    public class GameObject : Object {
        internal List<Component> components = new List<Component>();
        internal bool in_scene = true;
        private bool active_self = true;
        public string tag = "Untagged";
        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject(string name)
        {
            this.name = name;
            Engine.Attach(this, new Transform());
            Engine.scene.Add(this);
        }

        public bool active { get { return active_self; } set { SetActive(value); } }

        internal bool activeInHierarchy
        {
            get { return active_self && in_scene && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the object's own components get OnEnable, and deactivating sends no OnDisable;
        /// Unity also notifies the children and sends OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = active_self;
            active_self = value;
            if (value && !was && activeInHierarchy)
                foreach (var c in components.ToList())
                    Engine.Send(c, "OnEnable");
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = Engine.Attach(this, new T());
            Engine.Awaken(c);
            return c;
        }

        /// <summary>
        /// A message that no component handles is ignored here; with Unity's default options it
        /// logs an error.
        /// </summary>
        public void SendMessage(string method, object value)
        {
            foreach (var c in components.ToList())
                Engine.Send(c, method, value);
        }

        public static GameObject Find(string name)
        {
            return Engine.scene.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public override string name { get { return gameObject.name; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() != null)
                    return t.GetComponent<T>();
            return default(T);
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        public void Invoke(string method, float time)
        {
            Engine.invokes.Add(Tuple.Create(this, method, Engine.now + time));
        }
    }

    public class Transform : Component {
        private Transform parent_transform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero, localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parent_transform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parent_transform != null) parent_transform.children.Remove(this);
                parent_transform = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            // Parent scale is left out of the world position, while Unity includes it.
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public int childCount { get { return children.Count; } }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return Quaternion.Inverse(rotation) * (point - position);
        }

        public Transform FindChild(string name)
        {
            return children.FirstOrDefault(t => t.name == name);
        }
    }
}
