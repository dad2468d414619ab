// Stand-in for the copy UnityEngine.Object.Instantiate makes (Unity engine): a whole hierarchy of new
// GameObjects and components of the same types, every instance field copied (delegates aside);
// [Serializable] plain classes, arrays and List<T> copied deeply, references into the copied hierarchy
// pointing to the copies, references to anything else (assets, prefabs, outside objects) kept. Fields
// of other types keep what the new component's constructor gave them, as do readonly plain values
// (ids). The engine's own helper classes (AnimationState...) are copied deeply too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly object Skip = new object();
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> plain = new Dictionary<Type, bool>();

        // The copy is active if the source was, in the scene, and wakes once every field is set.
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original is Component c ? c.gameObject : null);
            if (source == null)
            {
                Object bare = original.CloneBare();
                bare.name = original.name + "(Clone)";
                return bare;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            EngineHost.Build(() =>
            {
                GameObject root = CopyTree(source, map, pairs);
                root.name = source.name + "(Clone)";
                root.transform.localPosition = position ?? source.transform.position;
                root.transform.localRotation = rotation ?? source.transform.rotation;
                foreach (var (from, to) in pairs)
                {
                    CopyFields(from, to, map);
                }
                EngineHost.RefreshTree(root);
            });
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag;
            go.activeSelfValue = src.activeSelfValue;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = go.Attach(c.GetType());
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).enabledValue = b.enabledValue;
                }
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in src.transform.children)
            {
                CopyTree(child.gameObject, map, pairs).transform.SetParentRaw(go.transform);
            }
            return go;
        }

        // The fields declared below Component, Behaviour and MonoBehaviour.
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in Fields(t))
                {
                    if (f.IsNotSerialized || (f.IsInitOnly && IsPlain(f.FieldType)))
                    {
                        continue;
                    }
                    object value = Copy(f.GetValue(from), map);
                    if (value != Skip)
                    {
                        f.SetValue(to, value);
                    }
                }
            }
        }

        static FieldInfo[] Fields(Type t)
        {
            if (!fields.TryGetValue(t, out FieldInfo[] list))
            {
                fields[t] = list = t.GetFields(Declared);
            }
            return list;
        }

        // Values with no references inside: primitives, enums, strings, structs of those.
        static bool IsPlain(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
            {
                return true;
            }
            if (!t.IsValueType)
            {
                return false;
            }
            if (!plain.TryGetValue(t, out bool result))
            {
                plain[t] = true;
                result = Array.TrueForAll(Fields(t), f => IsPlain(f.FieldType));
                plain[t] = result;
            }
            return result;
        }

        // Copied deeply: [Serializable] classes of the game or a plug-in, and the engine stand-in's own.
        static bool Deep(Type t)
        {
            return ((t.Attributes & TypeAttributes.Serializable) != 0 && !t.FullName.StartsWith("System."))
                || t.Assembly == typeof(Object).Assembly;
        }

        // The copy of a value, or Skip when the value is not copied.
        static object Copy(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            }
            if (value is Delegate)
            {
                return Skip;
            }
            Type t = value.GetType();
            if (IsPlain(t))
            {
                return value;
            }
            if (t.IsValueType)
            {
                return CopyMembers(value, value, map);   // value is a fresh box
            }
            if (map.TryGetValue(value, out object done))
            {
                return done;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                map[value] = copy;
                if (array.Rank == 1 && !IsPlain(t.GetElementType()))
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        copy.SetValue(Nested(array.GetValue(i), map), i);
                    }
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (object item in (IList)value)
                {
                    copy.Add(Nested(item, map));
                }
                return copy;
            }
            if (Deep(t))
            {
                object copy = memberwiseClone.Invoke(value, null);
                map[value] = copy;
                return CopyMembers(value, copy, map);
            }
            return Skip;
        }

        // Inside a copied value: delegates are dropped, what is not copied is shared.
        static object Nested(object value, Dictionary<object, object> map)
        {
            object copy = Copy(value, map);
            return copy != Skip ? copy : value is Delegate ? null : value;
        }

        static object CopyMembers(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in Fields(t))
                {
                    if (!IsPlain(f.FieldType))
                    {
                        f.SetValue(to, Nested(f.GetValue(from), map));
                    }
                }
            }
            return to;
        }
    }
}
