// Stand-in for the engine's (UnityEngine's) player loop, the host's part: Step runs one frame,
// Clear empties the scene, Prefab makes an object that stays out of the scene until instantiated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, double>> pending = new List<KeyValuePair<Object, double>>();
        internal static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        internal static double now;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static GameObject Prefab(string name, params Type[] components)
        {
            return new GameObject(name, true, components, false);
        }

        // One frame: Start where due, FixedUpdate, the rigidbodies, Update, the coroutines, then the
        // destroys that are due.
        public static void Step(float deltaTime)
        {
            now += deltaTime;
            Time.deltaTime = deltaTime;
            Behaviour[] live = Object.FindObjectsOfType<Behaviour>();
            foreach (Behaviour b in live)
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (Behaviour b in live)
                if (Runs(b) && b.started) Call(b, "FixedUpdate");
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                body.transform.position += body.velocity * deltaTime;
            foreach (Behaviour b in live)
                if (Runs(b) && b.started) Call(b, "Update");
            foreach (KeyValuePair<MonoBehaviour, IEnumerator> c in coroutines.ToArray())
                if (!Runs(c.Key) || !c.Value.MoveNext()) coroutines.Remove(c);
            // A destroy may queue others (OnDestroy), so the list is searched again after each.
            int due;
            while ((due = pending.FindIndex(p => p.Value <= now)) >= 0)
            {
                Object o = pending[due].Key;
                pending.RemoveAt(due);
                Object.DestroyImmediate(o);
            }
        }

        public static void Clear()
        {
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear();
            pending.Clear();
            coroutines.Clear();
            now = 0;
        }

        static bool Runs(Behaviour b)
        {
            return b && b.awoken && b.enabled && b.gameObject.activeInHierarchy && b.gameObject.inScene;
        }

        // Awake for each component of an active scene object, its children included, once.
        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy || !g.inScene) return;
            foreach (Component c in g.components.ToArray()) Awake(c);
            foreach (Transform child in g.transform.children.ToArray()) Wake(child.gameObject);
        }

        internal static void Awake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            Call(c, "Awake");
        }

        internal static void Call(Component c, string message)
        {
            string key = c.GetType().FullName + "." + message;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m != null) m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
