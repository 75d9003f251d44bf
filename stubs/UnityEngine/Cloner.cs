// Stand-in for Unity's Instantiate: a deep copy of a hierarchy. Like Unity, each copied component
// is a new instance whose public and [SerializeField] fields are copied; references that point
// inside the copied hierarchy (objects, components, and delegates bound to them or capturing them)
// point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace EngineHost
{
    static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<object, object>();
            var copy = Shell(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (copy.activeInHierarchy) Loop.SyncTree(copy);
            return copy;
        }

        static GameObject Shell(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelfValue = false;
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                Loop.Attach(go, nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.children.ToArray()) Shell(child.gameObject, go.transform, map);
            go.activeSelfValue = src.activeSelfValue;
            return go;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((fi.IsPublic || fi.IsDefined(typeof(SerializeField))) && !fi.IsInitOnly && !fi.IsNotSerialized)
                        list.Add(fi);
            return fieldCache[type] = list.ToArray();
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            foreach (var f in Fields(from.GetType()))
            {
                if (f.DeclaringType == typeof(UnityEngine.Object) && f.Name == "_name") continue;
                var value = f.GetValue(from);
                if (TryCopy(value, f.FieldType, map, out var result)) f.SetValue(to, result);
            }
        }

        /// <summary>A delegate's target in the copy: the copied component, or for a lambda a copy of its
        /// captured values whose references inside the hierarchy point at the copies.</summary>
        static object Retarget(object target, Dictionary<object, object> map)
        {
            if (map.TryGetValue(target, out var mapped)) return mapped;
            var type = target.GetType();
            if (!type.IsDefined(typeof(CompilerGeneratedAttribute), false)) return target;
            var copy = RuntimeHelpers.GetUninitializedObject(type);
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var value = f.GetValue(target);
                f.SetValue(copy, TryCopy(value, f.FieldType, map, out var result) ? result : value);
            }
            return map[target] = copy;
        }

        static bool TryCopy(object value, Type type, Dictionary<object, object> map, out object result)
        {
            result = value;
            if (value == null) return true;
            if (type.IsValueType || value is string) return true;
            if (value is UnityEngine.Object o) { result = map.TryGetValue(o, out var m) ? m : o; return true; }
            // Unity does not serialize plain delegate fields, so its copies start with them null;
            // here each delegate is copied, with its targets moved onto the copies.
            if (value is Delegate d)
            {
                var parts = d.GetInvocationList().Select(x => x.Target == null ? x : Delegate.CreateDelegate(x.GetType(), Retarget(x.Target, map), x.Method));
                result = Delegate.Combine(parts.ToArray());
                return true;
            }
            if (value is Array arr)
            {
                var elem = type.GetElementType();
                var copy = Array.CreateInstance(elem, arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    if (!TryCopy(arr.GetValue(i), elem, map, out var e)) return false;
                    copy.SetValue(e, i);
                }
                result = copy;
                return true;
            }
            // Other reference types, such as a [Serializable] class or a dictionary, make TryCopy
            // return false, so the new component keeps its own initial value; Unity copies
            // [Serializable] class fields by value.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var elem = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    if (!TryCopy(item, elem, map, out var e)) return false;
                    list.Add(e);
                }
                result = list;
                return true;
            }
            return false;
        }
    }
}
