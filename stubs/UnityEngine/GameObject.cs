// Stand-in for the Unity engine (not Unity itself): GameObject with its components, activation,
// Find and the SendMessage family.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        internal bool keepOnLoad;
        internal bool activeSelfValue = true;
        Transform transformValue;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        /// <summary>An asset is a prefab: outside the scene, never awoken, only cloned.</summary>
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            transformValue = new Transform();
            transformValue.gameObjectValue = this;
            components.Add(transformValue);
            if (!asset)
            {
                Scene.objects.Add(this);
            }
        }

        /// <summary>Makes a prefab, as the Resources loader and a host do.</summary>
        public static GameObject CreateAsset(string name)
        {
            return new GameObject(name, true);
        }

        public Transform transform
        {
            get { return transformValue; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (asset || destroyed) return false;
                for (Transform t = transformValue; t != null; t = t.parentTransform)
                {
                    if (!t.gameObject.activeSelfValue) return false;
                }
                return true;
            }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfValue)
            {
                return;
            }
            bool was = activeInHierarchy;
            if (!value)
            {
                if (was) Deactivate();
                activeSelfValue = false;
                return;
            }
            activeSelfValue = true;
            if (activeInHierarchy)
            {
                Activate();
            }
        }

        /// <summary>Wakes this object and its active children: Awake the first time, then OnEnable.</summary>
        internal void Activate()
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed)
                {
                    mb.Wake();
                }
            }
            foreach (Transform child in transformValue.children.ToArray())
            {
                if (child.gameObject.activeSelfValue)
                {
                    child.gameObject.Activate();
                }
            }
        }

        void Deactivate()
        {
            foreach (Transform child in transformValue.children.ToArray())
            {
                if (child.gameObject.activeSelfValue)
                {
                    child.gameObject.Deactivate();
                }
            }
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken)
                {
                    if (mb.enabled) mb.Call("OnDisable");
                    mb.StopAllCoroutines();
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            return AddComponentCore(type, true);
        }

        internal Component AddComponentCore(Type type, bool wake)
        {
            // Only m_Type0 of each RequireComponent is read here, so a second or third type named
            // in the attribute is not added, unlike Unity, which adds every type the attribute
            // names.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null)
                {
                    AddComponentCore(req.m_Type0, wake);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectValue = this;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (wake && mb != null && activeInHierarchy)
            {
                mb.Wake();
            }
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed);
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        /// <summary>This object and its children depth first; inactive ones only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.asset)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T && !c.destroyed) list.Add((T)(object)c);
            }
            foreach (Transform child in go.transformValue.children)
            {
                if (includeInactive || child.gameObject.activeSelfValue)
                {
                    Collect(child.gameObject, includeInactive, list);
                }
            }
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        }

        /// <summary>By name, or by path ("Panel/Button", "/Root/Child"); active objects only.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject go in Scene.objects)
            {
                if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                Transform t = go.transformValue;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    if (parts[i].Length == 0)
                    {
                        match = t.parentTransform == null;
                        break;
                    }
                    t = t.parentTransform;
                    match = t != null && t.gameObject.name == parts[i];
                }
                if (match)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // Any tag string is accepted here and an unknown one just gives null, whereas Unity
            // throws for a tag that is not defined.
            return Scene.objects.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Report(Deliver(methodName, value), methodName, options);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            for (Transform t = transformValue; t != null; t = t.parentTransform)
            {
                found |= t.gameObject.Deliver(methodName, value);
            }
            Report(found, methodName, options);
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            foreach (Transform t in GetComponentsInChildren<Transform>())
            {
                found |= t.gameObject.Deliver(methodName, value);
            }
            Report(found, methodName, options);
        }

        void Report(bool found, string methodName, SendMessageOptions options)
        {
            if (!found && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
            }
        }

        /// <summary>
        /// Calls the method of that name with no argument or the one value on every script of an active
        /// object; a method that returns IEnumerator is started as a coroutine.
        /// </summary>
        internal bool Deliver(string methodName, object value)
        {
            if (!activeInHierarchy)
            {
                return false;
            }
            bool found = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                found |= mb.Call(methodName, value);
            }
            return found;
        }
    }
}
