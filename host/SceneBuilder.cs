using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Does the engine's part of loading a scene: puts the game's components on objects and fills the
    /// fields the scene file would set (engine objects: GameObject, Transform, UI widgets...) with blank
    /// child objects. Fields of the game's own types are set by the caller.
    /// </summary>
    public static class SceneBuilder
    {
        /// <summary>A new object with the component; its engine fields are wired before it wakes.</summary>
        public static T Add<T>(string name, Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            if (parent != null) go.transform.SetParent(parent, false);
            var c = go.AddComponent<T>();
            Wire(c);
            go.SetActive(true);
            return c;
        }

        /// <summary>
        /// Fills every unset serialized field as a scene file would: engine objects get a blank child (a
        /// GameObject, or one carrying the component), art gets a blank placeholder, strings, arrays and
        /// lists come empty. Fields of the game's own types are left to the caller.
        /// </summary>
        public static T Wire<T>(T c) where T : Component
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!(f.IsPublic && !f.IsNotSerialized || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(c) != null) continue;
                var type = f.FieldType;
                if (type == typeof(string)) f.SetValue(c, "");
                else if (type.IsArray) f.SetValue(c, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) f.SetValue(c, Activator.CreateInstance(type));
                else if (type.Assembly != typeof(GameObject).Assembly || !typeof(UnityEngine.Object).IsAssignableFrom(type)) continue;
                else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    var child = new GameObject(f.Name);
                    child.transform.SetParent(c.transform, false);
                    f.SetValue(c, type == typeof(GameObject) ? (object)child : child.GetComponent(type) ?? child.AddComponent(type));
                }
                else f.SetValue(c, Resources.Load(f.Name, type));
            }
            return c;
        }
    }
}
