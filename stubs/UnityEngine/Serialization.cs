// Stand-in of the Unity engine (not Unity itself): the serialized fields, as Instantiate copies
// them and as Unity fills the null ones (a string "", a List<T> or array empty, a [Serializable]
// class an instance with its fields set the same way and its constructor not called).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialization
    {
        const int MaxDepth = 10;
        static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Public or [SerializeField] instance fields of a serializable type, base classes included.</summary>
        static FieldInfo[] Fields(Type type)
        {
            if (_fields.TryGetValue(type, out var found)) return found;
            var fields = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                                && Serializable(f.FieldType)));
            return _fields[type] = fields.ToArray();
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static Type Element(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }

        static bool IsPlainClass(Type t)
        {
            return t.IsClass && !t.IsGenericType && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                   && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool Serializable(Type t, bool element = false)
        {
            if ((t.IsArray && t.GetArrayRank() == 1) || IsList(t)) return !element && Serializable(Element(t), true);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                   || (t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false)) || IsPlainClass(t);
        }

        static object Default(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t)) return Activator.CreateInstance(t);
            if (IsPlainClass(t) && depth < MaxDepth)
            {
                var instance = RuntimeHelpers.GetUninitializedObject(t);
                Fill(instance, depth + 1);
                return instance;
            }
            return null;
        }

        static void Fill(object target, int depth)
        {
            foreach (var f in Fields(target.GetType()))
            {
                var value = f.GetValue(target);
                if (value == null) f.SetValue(target, Default(f.FieldType, depth));
                else if (IsPlainClass(f.FieldType) && depth < MaxDepth) Fill(value, depth + 1);
            }
        }

        internal static void ApplyDefaults(Component component) { Fill(component, 0); }

        internal static void Copy(Object source, Object target, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(source.GetType())) f.SetValue(target, Value(f.GetValue(source), f.FieldType, map, 0));
        }

        static object Value(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return Default(type, depth);
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (type.IsArray || IsList(type))
            {
                var items = ((IEnumerable)value).Cast<object>().Select(v => Value(v, Element(type), map, depth + 1)).ToList();
                IList result = type.IsArray ? Array.CreateInstance(Element(type), items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                    if (type.IsArray) result[i] = items[i]; else result.Add(items[i]);
                return result;
            }
            // Structs are handed back as they are, so Object references inside them are not
            // remapped and lists inside them stay shared with the source; Unity's Instantiate
            // serializes struct fields as it does class fields, giving the copy its own lists and
            // remapped references.
            if (!IsPlainClass(type)) return value;
            if (depth >= MaxDepth) return null;
            var copy = RuntimeHelpers.GetUninitializedObject(type);
            foreach (var f in Fields(type)) f.SetValue(copy, Value(f.GetValue(value), f.FieldType, map, depth + 1));
            return copy;
        }
    }
}
