// Stand-in for the Unity engine (not Unity itself): Resources.Load from the Resources folder copied
// beside the program. A text file (Data/1.xml) loads as a TextAsset, a view (Name.prefab, the plain
// format below) as a prefab GameObject; a name with no file is art, and loads as a blank placeholder.
//
// View format: one object per line, two spaces of indent per level of the hierarchy.
//   Name [tag=T] [layer=N] [active=false] [pos=x,y,z] [scale=x,y,z]
//     +Component field=value field="text with spaces" target=@Child/Path list=@A,@B
//     Child
// "+Type" lines add a component to the object above them; @path is an object of the view (@ alone is
// its root), given to a field as the GameObject, its Transform or its component of the field's type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            Object asset;
            if (!loaded.TryGetValue(path, out asset) || asset.destroyed)
            {
                string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
                // The first file whose name matches is taken whatever its extension and whatever
                // type was asked for; Unity picks an asset of the requested type when several
                // share a name.
                string file = Directory.Exists(dir)
                    ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault()
                    : null;
                // A path with no file yields a blank placeholder GameObject here; Unity's
                // Resources.Load returns null for a missing asset.
                if (file == null)
                {
                    asset = GameObject.CreateAsset(Path.GetFileName(path));
                }
                else if (file.EndsWith(".prefab"))
                {
                    // Prefab files are read as the plain text view format, not Unity's serialized
                    // prefab data.
                    asset = View.Read(File.ReadAllLines(file));
                }
                else
                {
                    // Every non-prefab file becomes a TextAsset here, images and sounds included;
                    // Unity imports those as textures or audio clips.
                    asset = new TextAsset(File.ReadAllBytes(file));
                }
                asset.name = Path.GetFileName(path);
                loaded[path] = asset;
            }
            // A new empty AudioClip is made on each call with no sound data; Unity returns the
            // same loaded clip each time.
            if (type == typeof(AudioClip) && !(asset is AudioClip))
            {
                return new AudioClip { name = asset.name };
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>
        /// Does nothing here, and the asset stays in the cache; Unity frees the asset's loaded data
        /// and reloads it on next use.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        /// <summary>
        /// Already complete when returned, and the cache is left as it is; Unity's operation
        /// finishes asynchronously and frees unreferenced assets.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { done = true };
        }
    }

    /// <summary>Reads the view format described at the top of this file into a prefab.</summary>
    static class View
    {
        static readonly Regex token = new Regex("(\\S+?)=\"([^\"]*)\"|(\\S+)");

        internal static GameObject Read(string[] lines)
        {
            var stack = new List<KeyValuePair<int, GameObject>>();
            var links = new List<Action>();
            GameObject root = null;
            foreach (string raw in lines)
            {
                string line = raw.TrimEnd();
                string body = line.TrimStart();
                if (body.Length == 0 || body.StartsWith("#")) continue;
                int indent = line.Length - body.Length;
                while (stack.Count > 0 && stack[stack.Count - 1].Key >= indent && !body.StartsWith("+"))
                {
                    stack.RemoveAt(stack.Count - 1);
                }
                var words = new List<KeyValuePair<string, string>>();
                foreach (Match m in token.Matches(body))
                {
                    if (m.Groups[1].Success)
                    {
                        words.Add(new KeyValuePair<string, string>(m.Groups[1].Value, m.Groups[2].Value));
                    }
                    else
                    {
                        string[] kv = m.Value.Split(new[] { '=' }, 2);
                        words.Add(new KeyValuePair<string, string>(kv[0], kv.Length > 1 ? kv[1] : null));
                    }
                }
                if (body.StartsWith("+"))
                {
                    GameObject owner = stack[stack.Count - 1].Value;
                    Component c = owner.AddComponentCore(FindType(words[0].Key.Substring(1)), false);
                    foreach (var w in words.Skip(1))
                    {
                        var kv = w;
                        links.Add(() => Set(c, kv.Key, kv.Value, root));
                    }
                    continue;
                }
                GameObject go = GameObject.CreateAsset(words[0].Key);
                if (stack.Count > 0)
                {
                    go.transform.SetParent(stack[stack.Count - 1].Value.transform, false);
                }
                else
                {
                    root = go;
                }
                foreach (var w in words.Skip(1))
                {
                    switch (w.Key)
                    {
                        case "tag": go.tag = w.Value; break;
                        case "layer": go.layer = int.Parse(w.Value); break;
                        case "active": go.activeSelfValue = bool.Parse(w.Value); break;
                        case "pos": go.transform.localPosition = (Vector3)Parse(typeof(Vector3), w.Value, root); break;
                        case "scale": go.transform.localScale = (Vector3)Parse(typeof(Vector3), w.Value, root); break;
                    }
                }
                stack.Add(new KeyValuePair<int, GameObject>(indent, go));
            }
            foreach (Action link in links)
            {
                link();
            }
            return root;
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        static Type FindType(string name)
        {
            Type type;
            if (!types.TryGetValue(name, out type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t));
                if (type == null)
                {
                    throw new ArgumentException("No component type " + name);
                }
                types[name] = type;
            }
            return type;
        }

        static void Set(Component c, string member, string value, GameObject root)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, flags | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(c, Parse(f.FieldType, value, root));
                    return;
                }
                PropertyInfo p = t.GetProperty(member, flags | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(c, Parse(p.PropertyType, value, root));
                    return;
                }
            }
            throw new ArgumentException(c.GetType().Name + " has no member " + member);
        }

        static object Parse(Type type, string value, GameObject root)
        {
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                char separator = element == typeof(Vector3) || element == typeof(Vector2) || element == typeof(Color) ? ';' : ',';
                string[] items = value.Length == 0 ? new string[0] : value.Split(separator);
                Array array = Array.CreateInstance(element, items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    array.SetValue(Parse(element, items[i], root), i);
                }
                return array;
            }
            if (value.StartsWith("@"))
            {
                Transform t = value.Length == 1 ? root.transform : root.transform.Find(value.Substring(1));
                if (t == null) throw new ArgumentException("No object " + value);
                if (type == typeof(GameObject)) return t.gameObject;
                return t.gameObject.GetComponent(type);
            }
            if (type == typeof(string)) return value;
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type.IsPrimitive) return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            float[] n = value.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(Vector4)) return new Vector4(n[0], n[1], n[2], n[3]);
            if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
            throw new ArgumentException("Cannot read " + value + " as " + type.Name);
        }
    }
}
