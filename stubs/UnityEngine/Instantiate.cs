// Stand-in for the Unity engine (UnityEngine): Object.Instantiate, a deep copy of a GameObject tree with its references remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        /// <summary>
        /// Every instance field, public or private, is copied by reflection, whereas Unity's
        /// Instantiate copies only serialized fields and leaves the others as the new instance's
        /// constructor and field initializers set them.
        /// </summary>
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Component asComponent = original as Component;
            GameObject source = asComponent != null ? asComponent.go : original as GameObject;
            // Only GameObjects and components can be cloned here, and any other Object throws,
            // whereas Unity also instantiates assets such as ScriptableObjects.
            if (source == null)
            {
                throw new ArgumentException("Cannot instantiate " + original.GetType().Name);
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> created = new List<GameObject>();
            GameObject copy = CopyTree(source, map, created);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component)
                {
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
            }
            copy.tr.parentT = null;
            copy.name = source.name + "(Clone)";
            if (position.HasValue)
            {
                copy.tr.localPos = position.Value;
                copy.tr.localRot = rotation.Value.Normalized();
            }
            foreach (GameObject go in created)
            {
                Engine.RefreshOwn(go);
            }
            return asComponent != null ? (Object)map[asComponent] : copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map, List<GameObject> created)
        {
            GameObject go = new GameObject(source.name, Engine.BuildingPrefabs);
            go.tag = source.tag;
            go.activeField = source.activeSelf;
            if (!go.prefab)
            {
                Engine.Register(go);
            }
            created.Add(go);
            map[source] = go;
            foreach (Component c in source.components)
            {
                Component k = (Component)Activator.CreateInstance(c.GetType(), true);
                k.go = go;
                go.components.Add(k);
                map[c] = k;
            }
            go.tr = (Transform)go.components[0];
            foreach (Transform child in source.tr.children)
            {
                CopyTree(child.go, map, created);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            Behaviour b = from as Behaviour;
            if (b != null)
            {
                ((Behaviour)to).CopyEnabled(b.enabled);
            }
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                CopyDeclared(t, from, to, map);
            }
        }

        static void CopyDeclared(Type t, object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in t.GetFields(Fields))
            {
                f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            object mapped;
            if (map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string || value is Object || value is MemberInfo)
            {
                return value;
            }
            Delegate d = value as Delegate;
            if (d != null)
            {
                Delegate result = null;
                foreach (Delegate part in d.GetInvocationList())
                {
                    object target = part.Target == null ? null : Remap(part.Target, map);
                    result = Delegate.Combine(result, target == part.Target ? part : Delegate.CreateDelegate(part.GetType(), target, part.Method));
                }
                return result;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                map[value] = copy;
                if (array.Rank == 1 && !t.GetElementType().IsValueType)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        copy.SetValue(Remap(array.GetValue(i), map), i);
                    }
                }
                return copy;
            }
            if (value is IList && t.GetConstructor(Type.EmptyTypes) != null)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (object item in (IList)value)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            if (value is IDictionary && t.GetConstructor(Type.EmptyTypes) != null)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (DictionaryEntry e in (IDictionary)value)
                {
                    copy[Remap(e.Key, map)] = Remap(e.Value, map);
                }
                return copy;
            }
            if (t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(CompilerGeneratedAttribute), false)
                || (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                map[value] = copy;
                for (; t != null && t != typeof(object); t = t.BaseType)
                {
                    CopyDeclared(t, value, copy, map);
                }
                return copy;
            }
            return value;
        }
    }
}
