// Stand-in for the Unity engine: AssetBundle read from the plain-text bundle files under StreamingAssets, and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;
        public AssetBundle assetBundle => m_Bundle;
    }

    /// <summary>Its assets: the root objects of the file as prefab templates (not in the scene) and the blank
    /// art it names. An asset it lacks comes back as a blank placeholder of the asked type.</summary>
    public sealed class AssetBundle : Object
    {
        internal readonly List<Object> m_Assets = new List<Object>();

        public T[] LoadAllAssets<T>() where T : Object => m_Assets.OfType<T>().ToArray();

        public T LoadAsset<T>(string name) where T : Object
        {
            var key = Path.GetFileNameWithoutExtension(name);
            foreach (var a in m_Assets)
                if (a is T t && (string.Equals(a.name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(a.name, key, StringComparison.OrdinalIgnoreCase)))
                    return t;
            // An asset the bundle lacks comes back as a new blank placeholder of the asked type,
            // which is also added to the bundle, unlike Unity, which returns null. Component and
            // abstract types still get null, because Placeholder makes nothing for them.
            var blank = BundleFile.Placeholder(typeof(T), key);
            if (blank != null) m_Assets.Add(blank);
            return blank as T;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var a in m_Assets) PlayerLoop.DestroyNow(a);
            PlayerLoop.DestroyNow(this);
        }

        /// <summary>Reads the file at once; the request is done when yielded. A missing file gives an empty bundle (warned).</summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) =>
            new AssetBundleCreateRequest { m_Bundle = BundleFile.Load(path) };
    }

    /// <summary>Resources.Load reads StreamingAssets/&lt;folder&gt; as a bundle for LoadAll, and asks the bundle
    /// "&lt;folder&gt;" (else gives a placeholder) for Load("&lt;folder&gt;/&lt;name&gt;").</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            int slash = path.LastIndexOf('/');
            var file = Path.Combine(Application.streamingAssetsPath, slash < 0 ? path : path.Substring(0, slash));
            if (slash > 0 && File.Exists(file)) return BundleFile.Load(file).LoadAsset<T>(path.Substring(slash + 1));
            // A path whose folder has no bundle file here gives a blank placeholder named after
            // the last path part, unlike Unity, which returns null when no asset is found.
            return (T)BundleFile.Placeholder(typeof(T), Path.GetFileName(path));
        }

        public static T[] LoadAll<T>(string path) where T : Object =>
            BundleFile.Load(Path.Combine(Application.streamingAssetsPath, path)).LoadAllAssets<T>();
    }

    /// <summary>The plain-text bundle format (contract C3): `go PATH [Component ...] [!inactive]`,
    /// `set PATH Component.member VALUE`, `asset TYPE NAME`; blank lines and # comments are skipped.</summary>
    static class BundleFile
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static AssetBundle Load(string path)
        {
            var bundle = new AssetBundle { name = Path.GetFileName(path) };
            if (!File.Exists(path)) { Debug.LogWarning("AssetBundle file not found (empty bundle): " + path); return bundle; }
            var objects = new Dictionary<string, GameObject>();
            var sets = new List<(int line, string[] parts)>();
            var lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                var line = lines[i].Trim();
                if (line.Length == 0 || line[0] == '#') continue;
                // Unity's names of copies such as "GameObject (1)" keep their space inside a path
                line = System.Text.RegularExpressions.Regex.Replace(line, @"(?<=\S) (?=\(\d+\)(/|,|\s|$))", "\u0001");
                var parts = line.Split((char[])null, 4, StringSplitOptions.RemoveEmptyEntries).Select(w => w.Replace('\u0001', ' ')).ToArray();
                string where = path + ":" + (i + 1) + ": ";
                try
                {
                    switch (parts[0])
                    {
                        case "go": AddObject(bundle, objects, line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(w => w.Replace('\u0001', ' ')).ToArray()); break;
                        case "set": if (parts.Length < 3) throw new FormatException("set needs PATH Component.member VALUE"); sets.Add((i, parts)); break;
                        case "asset":
                            var t = ResolveType(parts[1], typeof(Object)) ?? throw new FormatException("unknown asset type " + parts[1]);
                            bundle.m_Assets.Add(Placeholder(t, parts.Length > 2 ? parts[2] : ""));
                            break;
                        default: throw new FormatException("unknown line kind " + parts[0]);
                    }
                }
                catch (Exception e) { Debug.LogWarning(where + e.Message); }
            }
            foreach (var (i, parts) in sets)
            {
                try { SetMember(bundle, objects, parts[1], parts[2], parts.Length > 3 ? parts[3] : ""); }
                catch (Exception e) { Debug.LogWarning(path + ":" + (i + 1) + ": " + (e is TargetInvocationException t ? t.InnerException : e).Message); }
            }
            return bundle;
        }

        static void AddObject(AssetBundle bundle, Dictionary<string, GameObject> objects, string[] words)
        {
            string path = words[1];
            int slash = path.LastIndexOf('/');
            Transform parent = null;
            if (slash >= 0)
            {
                if (!objects.TryGetValue(path.Substring(0, slash), out var p)) throw new FormatException("parent of " + path + " not declared before it");
                parent = p.transform;
            }
            var comps = words.Skip(2).Where(w => w != "!inactive").ToList();
            var go = new GameObject(path.Substring(slash + 1), false, comps.Contains("RectTransform") ? typeof(RectTransform) : typeof(Transform));
            if (parent != null) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
            else bundle.m_Assets.Add(go);
            go.SetActiveRaw(!words.Contains("!inactive"));
            objects[path] = go;
            foreach (var c in comps)
            {
                if (c == "RectTransform" || c == "Transform") continue;
                var t = ResolveType(c, typeof(Component));
                if (t == null) Debug.LogWarning("bundle object " + path + ": unknown component " + c);
                else go.AddComponent(t);
            }
        }

        static void SetMember(AssetBundle bundle, Dictionary<string, GameObject> objects, string path, string target, string value)
        {
            if (!objects.TryGetValue(path, out var go)) throw new FormatException("no object " + path);
            int dot = target.LastIndexOf('.');
            if (dot < 0) throw new FormatException("expected Component.member, got " + target);
            string compName = target.Substring(0, dot), member = target.Substring(dot + 1);
            var comp = go.m_Components.FirstOrDefault(c => TypeMatches(c.GetType(), compName)) ?? throw new FormatException(path + " has no component " + compName);
            var root = objects[path.Split('/')[0]];
            for (var t = comp.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(member, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) { f.SetValue(comp, Convert(value, f.FieldType, root, bundle)); return; }
                var p = t.GetProperty(member, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (p != null && p.CanWrite) { p.SetValue(comp, Convert(value, p.PropertyType, root, bundle)); return; }
            }
            throw new FormatException(compName + " has no settable member " + member);
        }

        static object Convert(string s, Type type, GameObject root, AssetBundle bundle)
        {
            if (type == typeof(string)) return s.Replace("\\n", "\n");
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = s == "-" || s.Length == 0 ? new string[0] : s.Split(',').Select(x => x.Trim()).ToArray();
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elem));
                foreach (var item in items) list.Add(Convert(item, elem, root, bundle));
                if (!type.IsArray) return list;
                var arr = Array.CreateInstance(elem, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            if (type == typeof(bool)) return bool.Parse(s);
            if (type.IsEnum) return Enum.Parse(type, s, true);
            if (type.IsPrimitive || type == typeof(decimal)) return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var t = s == "." ? root.transform : root.transform.Find(s);
                if (t == null) throw new FormatException("no object " + s + " under " + root.name);
                if (type == typeof(GameObject)) return t.gameObject;
                return t.gameObject.GetComponent(type) ?? throw new FormatException(s + " has no " + type.Name);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                foreach (var a in bundle.m_Assets)
                    if (type.IsInstanceOfType(a) && a.name == s) return a;
                var blank = Placeholder(type, s);
                bundle.m_Assets.Add(blank);
                return blank;
            }
            if (type.IsValueType && type.Assembly == typeof(Object).Assembly)
            {
                // Vector2/3/4, Color, Rect ...: comma-separated floats into the fields in order.
                var nums = s.Split(',').Select(x => float.Parse(x.Trim(), CultureInfo.InvariantCulture)).ToArray();
                object v = Activator.CreateInstance(type);
                var fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                for (int i = 0; i < nums.Length && i < fields.Length; i++) fields[i].SetValue(v, System.Convert.ChangeType(nums[i], fields[i].FieldType, CultureInfo.InvariantCulture));
                return v;
            }
            throw new FormatException("cannot set a value of type " + type.Name);
        }

        /// <summary>A blank asset of that type: a template object, sprite, texture, clip, material ...</summary>
        internal static Object Placeholder(Type type, string name)
        {
            Object o;
            if (type == typeof(GameObject)) o = new GameObject(name, false, typeof(Transform));
            else if (type == typeof(Sprite)) o = Sprite.Blank(name);
            else if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D(1, 1);
            else if (type == typeof(Material)) o = new Material(Shader.Find("UI/Default"));
            else if (type == typeof(Object)) o = new Object();
            else if (typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
            else o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        static bool TypeMatches(Type t, string name) => t.Name == name || t.FullName == name || t.FullName.Replace('+', '.') == name;

        /// <summary>A type by simple or full name from every loaded assembly (the game's too); the engine's first on a clash.</summary>
        internal static Type ResolveType(string name, Type baseType)
        {
            lock (s_Types)
            {
                if (s_Types.TryGetValue(name, out var cached) && baseType.IsAssignableFrom(cached)) return cached;
                var found = AppDomain.CurrentDomain.GetAssemblies()
                    .OrderBy(a => a == typeof(Object).Assembly ? 0 : 1)
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                    .Where(t => baseType.IsAssignableFrom(t) && TypeMatches(t, name))
                    .OrderBy(t => t.Name == name ? 1 : 0)
                    .FirstOrDefault();
                if (found != null) s_Types[name] = found;
                return found;
            }
        }
    }
}
