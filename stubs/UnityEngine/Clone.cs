// Stand-in for Unity's Instantiate: clones object trees and serialized fields, pointing inner references at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly HashSet<Type> _standInBases = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(Transform)
        };
        static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.Suspend();
            try
            {
                if (source == null)
                {
                    Object copy = original is ScriptableObject ? ScriptableObject.CreateInstance(original.GetType())
                        : original is Material m ? new Material(m) : CloneShallow(original);
                    copy.name = original.name + "(Clone)";
                    CopyFields(original, copy, map);
                    return copy;
                }
                GameObject root = CloneTree(source, map);
                root.name = source.name + "(Clone)";
                foreach (var pair in map)
                {
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                }
                Transform t = root.transform;
                if (parent != null) t.SetParent(parent, worldPositionStays);
                if (position.HasValue) t.position = position.Value;
                if (rotation.HasValue) t.rotation = rotation.Value;
                return map[original];
            }
            finally
            {
                Engine.Resume();
                if (source != null && map.TryGetValue(source, out Object made)) Engine.RefreshTree((GameObject)made);
            }
        }

        static Object CloneShallow(Object original)
        {
            var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
            copy.NewIdentity();
            return copy;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            {
                tag = source.tag,
                layer = source.layer,
                _activeSelf = source._activeSelf
            };
            map[source] = go;
            go.transform.CopyValuesFrom(source.transform);
            map[source.transform] = go.transform;
            foreach (Component c in source._components)
            {
                if (c is Transform || c._destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy._gameObject = go;
                if (c is Behaviour b) ((Behaviour)copy)._enabled = b._enabled;
                go._components.Add(copy);
                Engine.ComponentAdded(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform._children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform._parent = go.transform;
                go.transform._children.Add(childCopy.transform);
            }
            return go;
        }

        static FieldInfo[] SerializedFields(Type type)
        {
            if (_fields.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && !_standInBases.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.IsDefined(typeof(SerializeReference))) list.Add(f);
                }
            }
            return _fields[type] = list.ToArray();
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                if (TryCopy(f.FieldType, f.GetValue(from), f.GetValue(to), map, depth, out object value)) f.SetValue(to, value);
            }
        }

        // Unity serializes primitives, enums, strings, structs, Object references, [Serializable] classes, arrays and lists.
        static bool TryCopy(Type type, object value, object current, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value is Object o && map.TryGetValue(o, out Object mapped)) result = mapped;
                return true;
            }
            if (depth > 10 || typeof(Delegate).IsAssignableFrom(type)) return false;
            // Any struct is copied whole, private fields included; Unity copies a custom struct
            // only when it is marked [Serializable], and then only its serialized fields.
            if (type.IsValueType) return !type.IsGenericType || type.IsDefined(typeof(SerializableAttribute), false);
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                if (type.GetArrayRank() != 1 || !Serializable(element)) return false;
                // A null array is copied as null; Unity's serializer would give the clone an empty
                // array.
                if (value == null) return true;
                var source = (Array)value;
                Array copy = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    if (TryCopy(element, source.GetValue(i), null, map, depth + 1, out object item)) copy.SetValue(item, i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                if (!Serializable(element)) return false;
                // A null list is copied as null; Unity's serializer would give the clone an empty
                // list.
                if (value == null) return true;
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(TryCopy(element, item, null, map, depth + 1, out object c) ? c : null);
                }
                result = copy;
                return true;
            }
            // Abstract and interface fields keep whatever the clone already holds, even under
            // SerializeReference, which Unity copies by runtime type.
            if (!Serializable(type) || type.IsAbstract || type.IsInterface) return false;
            if (value == null)
            {
                result = current;
                return true;
            }
            // The copy takes the value's runtime type; for a field without SerializeReference,
            // Unity builds the declared field type and drops derived fields.
            object target = value.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(value.GetType(), true)
                : RuntimeHelpers.GetUninitializedObject(value.GetType());
            CopyFields(value, target, map, depth + 1);
            result = target;
            return true;
        }

        // Unity never leaves a serialized array, or field of a [Serializable] class, null on a new component.
        internal static void FillSerializable(object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(target) != null) continue;
                if (t.IsArray && t.GetArrayRank() == 1 && Serializable(t.GetElementType()))
                {
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (t.IsClass && !t.IsAbstract && !t.IsArray && t != typeof(string)
                    && !typeof(Object).IsAssignableFrom(t) && Serializable(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    f.SetValue(target, Activator.CreateInstance(t));
                }
            }
        }

        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));
    }
}
