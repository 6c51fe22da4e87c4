// Stand-in for the Unity engine's Instantiate: clones an object's hierarchy with its components and their
// serialized values, pointing references inside the copied hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return CloneAsset(original);

            var map = new Dictionary<object, object>();
            bool was = Player.BuildingTemplate;
            Player.BuildingTemplate = false;
            GameObject copy;
            var pending = new List<KeyValuePair<Component, Component>>();
            try { copy = Copy(source, null, map, pending); }
            finally { Player.BuildingTemplate = was; }
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var p in pending) CopyFields(p.Key, p.Value, p.Key.GetType(), map);
            Player.Activated(copy);
            return original is Component comp ? (Object)map[comp] : copy;
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pending)
        {
            var go = new GameObject(src.name) { placeholder = src.placeholder, layer = src.layer, tag = src.tag };
            go.SetActiveQuietly(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(go);
                go.components.Add(nc);
                map[c] = nc;
                pending.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform child in src.transform.children.ToList()) Copy(child.gameObject, go.transform, map, pending);
            return go;
        }

        static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, original.GetType(), new Dictionary<object, object>());
            copy.name = original.name + "(Clone)";
            return copy;
        }

        /// <summary>Copies the serialized fields (for the engine's and plug-ins' own classes: all their state).</summary>
        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool standIn = t.Assembly == typeof(Cloner).Assembly;
                if (standIn && (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour))) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || (f.IsInitOnly && !standIn)) continue;
                    if (!standIn && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, Value(f.GetValue(from), map, standIn));
                }
            }
        }

        static object Value(object v, Dictionary<object, object> map, bool shallow)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            // Structs are copied whole here, with every field and with their object references
            // left as they are; Unity copies only the serialized fields of a [Serializable]
            // struct, remaps references inside it to the copies, and leaves a struct it does not
            // serialize at its value from the constructor.
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (shallow && !(v is IList)) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Value(a.GetValue(i), map, shallow), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object e in list) copy.Add(Value(e, map, shallow));
                return copy;
            }
            if (t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null && !(v is Delegate))
            {
                object copy = Activator.CreateInstance(t);
                CopyFields(v, copy, t, map);
                return copy;
            }
            return v;
        }
    }
}
