// Stand-in for Unity's GameObject: a named node holding components, with active state and tags.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool selfActive = true;
        Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            // Every object gets a RectTransform as its transform here. Outside UI, Unity gives a
            // plain Transform.
            tr = (Transform)AttachNew(typeof(RectTransform));
            Engine.Register(this);
            foreach (var t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(bool bare) { }
        internal bool isAsset;
        /// <summary>A blank prefab: a GameObject outside the scene, seen by nothing until instantiated.</summary>
        internal static GameObject CreateAsset(string name)
        {
            var g = new GameObject(true) { name = name, isAsset = true };
            g.tr = (Transform)g.AttachNew(typeof(RectTransform));
            return g;
        }
        internal void SetTransform(Transform t) { tr = t; }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here. Unity throws for a tag that is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy { get { return !isAsset && ActiveChain; } }
        internal bool ActiveChain { get { return !destroyed && selfActive && (tr.parent == null || tr.parent.gameObject.ActiveChain); } }
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            var before = Engine.ActiveStates(this);
            selfActive = value;
            Engine.ActiveChanged(this, before);
        }

        Component AttachNew(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            return c;
        }
        /// <summary>
        /// RequireComponent attributes are ignored here. Unity adds the required components first.
        /// </summary>
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return tr;
            var c = AttachNew(type);
            Engine.Added(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        static bool Live(Component c) { return !c.destroyed; }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => Live(c) && type.IsInstanceOfType(c)); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { return components.Where(Live).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Descend(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray(); }
        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null && !c.Equals(null)) return c;
            }
            return default(T);
        }
        internal IEnumerable<GameObject> Descend(bool includeInactive)
        {
            if (!includeInactive && !ActiveChain) yield break;
            yield return this;
            foreach (var child in tr.children.ToArray())
                foreach (var g in child.gameObject.Descend(includeInactive)) yield return g;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        /// <summary>
        /// A method that no behaviour has is skipped without a word here. Unity's SendMessage by
        /// default logs an error that the message has no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(c, methodName, value);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var root in Engine.AllObjects().Where(g => g.transform.parent == null && g.activeInHierarchy && g.name == parts[0]))
                {
                    var t = root.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag); }
    }
}
