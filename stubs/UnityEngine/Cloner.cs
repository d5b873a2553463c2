// Part of the engine stand-in: Object.Instantiate's copy. A GameObject is cloned with its whole
// hierarchy and its components' serialized fields (public or [SerializeField], not [NonSerialized];
// every field of the engine's own types); references into the original hierarchy point at the
// clone's matching objects. Lists, arrays and [Serializable] classes are copied deeply.
#pragma warning disable SYSLIB0050 // Unity's [Serializable] and [NonSerialized] decide what Instantiate copies
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if ((object)go == null) return CloneAsset(original);

            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(go, map);
            copy.m_name = go.m_name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            Engine.ActiveChanged(copy, false, true);
            return map[original];
        }

        static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, null);
            copy.m_name = original.m_name + "(Clone)";
            return copy;
        }

        /// <summary>New objects in the scene, held inactive until every field is copied.</summary>
        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.m_name) { layer = source.layer, hideFlags = source.hideFlags, isScene = source.isScene };
            map[source] = go;
            go.activeSelfValue = false;
            if (source.transform is RectTransform) go.transform.BecomeRect();
            go.transform.CopyFrom(source.transform);
            map[source.transform] = go.transform;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_gameObject = go;
                go.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            go.activeSelfValue = source.activeSelfValue;
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            for (var t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Namespace == "UnityEngine";
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.DeclaringType == typeof(MonoBehaviour)) continue;
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (f.DeclaringType == typeof(Behaviour) || engine || Serializable(f.FieldType))
                        f.SetValue(to, Copy(f.GetValue(from) ?? EmptyCollection(f.FieldType, engine), map, depth));
                }
            }
        }

        /// <summary>Unity's serializer never leaves a serialized list or array null: it comes out empty.</summary>
        static object EmptyCollection(Type t, bool engine)
        {
            if (engine) return null;
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            // A null field of a [Serializable] class stays null in the copy, while Unity's
            // serializer gives it a new default instance.
            return null;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.Namespace == "UnityEngine" || (t.IsSerializable && t.Assembly == typeof(Engine).Assembly);
        }

        static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object o)
                return map != null && map.TryGetValue(o, out var mapped) ? mapped : o;
            if (depth > 7) return null;
            if (value is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(value.GetType());
                foreach (var e in list) nl.Add(Copy(e, map, depth + 1));
                return nl;
            }
            if (!value.GetType().IsSerializable || value.GetType().Assembly != typeof(Engine).Assembly) return value;
            var copy = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, copy, map, depth + 1);
            return copy;
        }
    }
}
