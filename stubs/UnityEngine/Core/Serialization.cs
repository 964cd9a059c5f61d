// Stand-in for the Unity engine (UnityEngine): the serializer's part — new components' fields, Instantiate's copies, JsonUtility, WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Creates objects and fills the fields that the engine serializes (public or [SerializeField]).
    /// </summary>
    static class Serializer
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Runs a constructor whose parameters are all optional, else makes the object without one.</summary>
        internal static object Create(Type t)
        {
            ConstructorInfo c = t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(k => k.GetParameters().All(p => p.IsOptional)).OrderBy(k => k.GetParameters().Length).FirstOrDefault();
            if (c == null || t.IsAbstract)
            {
                return t.IsAbstract ? null : RuntimeHelpers.GetUninitializedObject(t);
            }
            return c.Invoke(c.GetParameters().Select(p => p.ParameterType.IsEnum ? Enum.ToObject(p.ParameterType, p.DefaultValue) : p.DefaultValue).ToArray());
        }

        /// <summary>The fields of the type and its bases, up to the engine's own base classes.</summary>
        static IEnumerable<FieldInfo> AllFields(Type t)
        {
            for (; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    yield return f;
                }
            }
        }

        /// <summary>The fields the engine serializes: public or [SerializeField], not static, readonly or [NonSerialized], of a serializable type.</summary>
        static IEnumerable<FieldInfo> Serialized(Type t)
        {
            return AllFields(t).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType));
        }

        static bool Serializable(Type t)
        {
            Type e = Element(t);
            return e != null ? Serializable(e) : t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType
                || (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true);
        }

        /// <summary>The element type of an array or List, else null.</summary>
        static Type Element(Type t)
        {
            return t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        /// <summary>Gives empty strings, arrays and lists, and new [Serializable] objects, to null serialized fields.</summary>
        internal static void Fill(object o, int depth = 0)
        {
            foreach (FieldInfo f in Serialized(o.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(o) != null || t.IsValueType || typeof(Object).IsAssignableFrom(t) || depth > 7)
                {
                    continue;
                }
                object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Create(t);
                if (v != null && Element(t) == null && t != typeof(string))
                {
                    Fill(v, depth + 1);
                }
                f.SetValue(o, v);
            }
        }

        /// <summary>
        /// Copies a value for Instantiate: engine objects of the copied hierarchy map to their copies,
        /// arrays, lists and [Serializable] objects are copied, delegates rebound to the copies.
        /// </summary>
        internal static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object m) ? m : o;
                case Delegate d:
                    return Delegate.Combine(d.GetInvocationList().Select(x => x.Target is Object t && map.ContainsKey(t) ? Delegate.CreateDelegate(x.GetType(), map[t], x.Method) : x).ToArray());
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        na.SetValue(Copy(a.GetValue(i), map, depth), i);
                    }
                    return na;
            }
            Type type = v.GetType();
            if (Element(type) != null)
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object x in (IList)v)
                {
                    list.Add(Copy(x, map, depth));
                }
                return list;
            }
            if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false) && type.Namespace?.StartsWith("System") != true && depth < 8)
            {
                object n = Create(type);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return v;
        }

        /// <summary>Copies serialized fields, or every field for the engine's and plug-ins' own types.</summary>
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            bool all = from.GetType().Assembly == typeof(Object).Assembly;
            foreach (FieldInfo f in all ? AllFields(from.GetType()) : Serialized(from.GetType()))
            {
                f.SetValue(to, Copy(f.GetValue(from), map, depth));
            }
        }
    }

    /// <summary>Instantiate's copy of a GameObject hierarchy.</summary>
    static class Cloner
    {
        internal static GameObject Clone(GameObject root, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(root, map);
            copy.name = root.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> p in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                Serializer.CopyFields(p.Key, p.Value, map);
            }
            Transform t = copy.transform;
            if (parent != null)
            {
                t.parentField = parent;
                parent.children.Add(t);
            }
            else
            {
                t.localPosition = root.transform.position;
                t.localRotation = root.transform.rotation;
            }
            EngineHost.Refresh(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject g, Dictionary<Object, Object> map)
        {
            GameObject c = new GameObject(g.name) { tag = g.tag, layer = g.layer };
            c.SetActiveRaw(g.activeSelf);
            map[g] = c;
            foreach (Component k in g.components)
            {
                Component n;
                if (k is Transform t)
                {
                    n = t is RectTransform ? c.transform.BecomeRect() : c.transform;
                    Serializer.CopyFields(t, n, map);
                    ((Transform)n).localPosition = t.localPosition;
                    ((Transform)n).localRotation = t.localRotation;
                    ((Transform)n).localScale = t.localScale;
                }
                else
                {
                    n = (Component)Serializer.Create(k.GetType());
                    c.AddRaw(n);
                    if (k is Behaviour b)
                    {
                        ((Behaviour)n).enabledField = b.enabledField;
                    }
                }
                map[k] = n;
            }
            foreach (Transform child in g.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.parentField = c.transform;
                c.transform.children.Add(cc.transform);
            }
            return c;
        }
    }

    /// <summary>Reads JSON into public fields and arrays, as the engine's JsonUtility does.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, AllowTrailingCommas = true, ReadCommentHandling = JsonCommentHandling.Skip };

        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    /// <summary>Reads a local path or file:// address at once; text and isDone; Dispose holds nothing to release.</summary>
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            text = File.Exists(path) ? File.ReadAllText(path) : "";
        }

        public string text { get; }

        public bool isDone { get { return true; } }

        public void Dispose() { }
    }
}
