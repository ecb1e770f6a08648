// Stand-in for the Unity engine (not Unity itself): Object, the base of everything the scene and
// Resources hold. A destroyed object compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public HideFlags hideFlags { get; set; }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return destroyed;
            }
            return other is Object && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>The object goes at the end of the frame in which t seconds have passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                Scene.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            Scene.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Scene.objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    T c = go.GetComponent(typeof(T)) as T;
                    if (c != null) return c;
                }
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // GetComponent returns one component per GameObject, so two components of type T on
            // one object yield only the first here; Unity's FindObjectsOfType returns every active
            // loaded object of the type.
            return Scene.objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent(typeof(T)) as T).Where(c => c != null).ToArray();
        }

        public static Object Instantiate(Object original)
        {
            return Scene.Clone(original, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Scene.Clone(original, parent);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object clone = Scene.Clone(original, null);
            Transform t = (clone as GameObject)?.transform ?? (clone as Component)?.transform;
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return clone;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        internal virtual Object CloneAsset()
        {
            return (Object)MemberwiseClone();
        }
    }

    /// <summary>
    /// The scene: every live GameObject, the end-of-frame destroy queue, cloning and level changes.
    /// </summary>
    static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static int pendingLevel = -1;
        internal static AsyncOperation pendingLoad;

        internal static void DestroyDue()
        {
            foreach (var item in destroyQueue.ToArray())
            {
                if (item.Value <= Time.time)
                {
                    destroyQueue.Remove(item);
                    DestroyNow(item.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    DestroyComponent(c);
                }
                if (go.transform.parentTransform != null)
                {
                    go.transform.parentTransform.children.Remove(go.transform);
                }
                objects.Remove(go);
                go.destroyed = true;
                return;
            }
            Component comp = obj as Component;
            if (comp != null && !(comp is Transform))
            {
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
                return;
            }
            // A Transform is only flagged destroyed here, leaving its GameObject and other
            // components alive; Unity refuses to destroy a Transform and logs an error telling the
            // caller to destroy the GameObject instead.
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.awoken)
            {
                if (mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.Call("OnDisable");
                }
                mb.StopAllCoroutines();
                mb.CancelInvoke();
                mb.Call("OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>Swaps levels at the end of the frame: what is not kept on load goes, then the host builds the new level.</summary>
        internal static void LoadPending()
        {
            if (pendingLevel < 0)
            {
                return;
            }
            int level = pendingLevel;
            AsyncOperation op = pendingLoad;
            Unload();
            if (Application.levelLoaded != null)
            {
                Application.levelLoaded(level);
            }
            op.done = true;
        }

        /// <summary>Destroys every root not kept on load; a pending level load is dropped.</summary>
        internal static void Unload()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentTransform == null && !go.keepOnLoad)
                {
                    DestroyNow(go);
                }
            }
            pendingLevel = -1;
            pendingLoad = null;
        }

        internal static Object Clone(Object original, Transform parent)
        {
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // An asset that is neither a GameObject nor a component is a shallow member copy
                // that keeps the original's name; Unity's Instantiate adds "(Clone)" to the names
                // of these copies too.
                return original.CloneAsset();
            }
            var map = new Dictionary<Object, Object>();
            var created = new List<GameObject>();
            GameObject root = CloneTree(srcGo, map, created);
            root.name = srcGo.name + "(Clone)";
            foreach (var pair in map)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            if (parent != null)
            {
                root.transform.SetParent(parent, false);
            }
            foreach (GameObject go in created)
            {
                go.asset = false;
                objects.Add(go);
            }
            foreach (GameObject go in created)
            {
                if (go.activeInHierarchy)
                {
                    go.Activate();
                }
            }
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> created)
        {
            GameObject go = new GameObject(src.name, true);
            created.Add(go);
            map[src] = go;
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfValue = src.activeSelf;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (!(c is Transform))
                {
                    map[c] = go.AddComponentCore(c.GetType(), false);
                }
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map, created);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static readonly Dictionary<Type, List<FieldInfo>> serialized = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>The fields Unity serializes: public or [SerializeField] ones that are not static, readonly or [NonSerialized].</summary>
        static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list;
            if (serialized.TryGetValue(type, out list))
            {
                return list;
            }
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                    {
                        list.Add(f);
                    }
                }
            }
            serialized[type] = list;
            return list;
        }

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            if (src is GameObject || src is Transform)
            {
                return;
            }
            if (src is Behaviour)
            {
                ((Behaviour)dst).enabledValue = ((Behaviour)src).enabledValue;
            }
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                // References to a plain class instance are shared between original and clone here,
                // and public fields of types Unity cannot serialize (such as dictionaries) are
                // copied too; Unity gives the clone its own copy of a serializable class and
                // leaves unserializable fields at their defaults.
                f.SetValue(dst, Remap(f.GetValue(src), map));
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }
}
