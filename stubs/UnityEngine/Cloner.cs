// Stands in for Unity's Instantiate: clones a whole hierarchy, copies each component's serialized state
// (public or [SerializeField] fields of scripts, all state of engine components) and points every
// reference into the original hierarchy at the matching clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Clone(Object original)
        {
            var sourceGo = original is Component comp ? comp.gameObject : original as GameObject;
            // Only a GameObject or a Component can be cloned here, and anything else throws, while
            // Unity's Instantiate also copies other Objects such as a ScriptableObject.
            if (sourceGo == null) throw new ArgumentException("Instantiate: not a GameObject or Component");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var clone = Build(sourceGo, map);
            clone.name = sourceGo.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            Player.roots.Add(clone);
            if (Player.running)
            {
                Player.Deserialized(clone);
                Player.Activate(clone);
            }
            return map[original];
        }

        static GameObject Build(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false) { active = source.active };
            map[source] = go;
            var st = source.transform;
            var tm = go.transform;
            map[st] = tm;
            tm.localPosition = st.localPosition;
            tm.localScale = st.localScale;
            tm.localRotation = st.localRotation;
            ((RectTransform)tm).sizeDelta = ((RectTransform)st).sizeDelta;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(go);
                go.components.Add(copy);
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                map[c] = copy;
            }
            foreach (var child in st.children)
            {
                var childGo = Build(child.gameObject, map);
                childGo.transform.SetParentRaw(tm);
            }
            return go;
        }

        static bool Serialized(FieldInfo f, bool engineType)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == engine;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f, engineType)) continue;
                    if (Copy(f.GetValue(from), map, out var value)) f.SetValue(to, value);
                }
            }
        }

        static bool Copy(object value, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            // A null field stays null in the clone here, whereas Unity's serializer has no null
            // for arrays, lists or serializable classes and gives the clone an empty or default
            // one instead.
            if (value == null || value is string) return true;
            var type = value.GetType();
            if (value is Object o) { if (map.TryGetValue(o, out var mapped)) result = mapped; return true; }
            if (type.IsPrimitive || type.IsEnum || type.IsValueType) return true;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) { Copy(array.GetValue(i), map, out var e); copy.SetValue(e, i); }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) { Copy(item, map, out var e); list.Add(e); }
                result = list;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type))
            {
                var copy = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, map);
                result = copy;
                return true;
            }
            return false;
        }
    }
}
