// Stands in for the Unity engine's serializer: which fields it keeps, the defaults it gives them,
// and the copy Instantiate makes of objects and hierarchies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    internal static class Serializer
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        /// <summary>
        /// Fill stops making and filling nested [Serializable] classes at depth 7 here, with no
        /// message; Unity's serializer goes to 10 levels and warns when that is exceeded.
        /// </summary>
        const int DepthLimit = 7;

        static readonly Assembly stubAssembly = typeof(Object).Assembly;
        static readonly HashSet<Type> coreTypes = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(GameObject),
            typeof(Transform), typeof(ScriptableObject)
        };

        internal static bool IsStubType(Type t)
        {
            return t.Assembly == stubAssembly;
        }

        // Engine-owned types of the stand-in (namespace UnityEngine...), whose state is not the serializer's.
        static bool IsEngineType(Type t)
        {
            return IsStubType(t) && t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
        }

        // A field Unity serializes: public or [SerializeField], not static, readonly, const or [NonSerialized],
        // of a type the serializer handles.
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
                return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                return false;
            return IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
                return true;
            if (typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
            if (IsList(t))
                return IsElementType(t.GetGenericArguments()[0]);
            return IsSerializableClassOrStruct(t);
        }

        static bool IsElementType(Type e)
        {
            return !e.IsArray && !IsList(e) && IsSerializableType(e);
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        // A [Serializable] class or struct of the game (or an engine one), not a UnityEngine.Object.
        internal static bool IsSerializableClassOrStruct(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t.IsInterface || t.IsAbstract || t.IsPointer || t.ContainsGenericParameters)
                return false;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t))
                return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal))
                return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        internal static object New(Type t)
        {
            if (t.IsValueType)
                return Activator.CreateInstance(t);
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        // ---- Defaults: no serialized string, array, list or [Serializable] class is null once the object exists.

        enum Kind { Text, Array, List, Class, Struct }

        struct Slot
        {
            public FieldInfo field;
            public Kind kind;
        }

        static readonly Dictionary<Type, Slot[]> fillPlans = new Dictionary<Type, Slot[]>();

        static Slot[] FillPlan(Type type)
        {
            Slot[] plan;
            if (fillPlans.TryGetValue(type, out plan))
                return plan;
            fillPlans[type] = new Slot[0];
            List<Slot> slots = new List<Slot>();
            for (Type t = type; t != null && t != typeof(object) && !coreTypes.Contains(t); t = t.BaseType)
            {
                if (IsEngineType(t))
                    continue;
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (!IsSerialized(f))
                        continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string))
                        slots.Add(new Slot { field = f, kind = Kind.Text });
                    else if (ft.IsArray)
                        slots.Add(new Slot { field = f, kind = Kind.Array });
                    else if (IsList(ft))
                        slots.Add(new Slot { field = f, kind = Kind.List });
                    else if (IsSerializableClassOrStruct(ft))
                    {
                        if (!ft.IsValueType)
                            slots.Add(new Slot { field = f, kind = Kind.Class });
                        else if (FillPlan(ft).Length > 0)
                            slots.Add(new Slot { field = f, kind = Kind.Struct });
                    }
                }
            }
            plan = slots.ToArray();
            fillPlans[type] = plan;
            return plan;
        }

        internal static void FillDefaults(object obj)
        {
            Fill(obj, 0);
        }

        static void Fill(object obj, int depth)
        {
            foreach (Slot slot in FillPlan(obj.GetType()))
            {
                FieldInfo f = slot.field;
                object value = f.GetValue(obj);
                Type ft = f.FieldType;
                switch (slot.kind)
                {
                    case Kind.Text:
                        if (value == null)
                            f.SetValue(obj, "");
                        break;
                    case Kind.Array:
                    {
                        Type e = ft.GetElementType();
                        Array array = (Array)value;
                        if (array == null)
                        {
                            f.SetValue(obj, Array.CreateInstance(e, 0));
                            break;
                        }
                        for (int i = 0; i < array.Length; i++)
                            array.SetValue(FillElement(array.GetValue(i), e, depth), i);
                        break;
                    }
                    case Kind.List:
                    {
                        Type e = ft.GetGenericArguments()[0];
                        IList list = (IList)value;
                        if (list == null)
                        {
                            f.SetValue(obj, Activator.CreateInstance(ft));
                            break;
                        }
                        for (int i = 0; i < list.Count; i++)
                            list[i] = FillElement(list[i], e, depth);
                        break;
                    }
                    case Kind.Class:
                        if (depth >= DepthLimit)
                            break;
                        if (value == null)
                        {
                            value = Make(ft);
                            if (value == null)
                                break;
                            f.SetValue(obj, value);
                        }
                        Fill(value, depth + 1);
                        break;
                    case Kind.Struct:
                        Fill(value, depth + 1);
                        f.SetValue(obj, value);
                        break;
                }
            }
        }

        static object FillElement(object element, Type e, int depth)
        {
            if (e == typeof(string))
                return element ?? "";
            if (!IsSerializableClassOrStruct(e) || depth >= DepthLimit)
                return element;
            if (element == null && !e.IsValueType)
                element = Make(e);
            if (element != null && FillPlan(e).Length > 0)
                Fill(element, depth + 1);
            return element;
        }

        static object Make(Type t)
        {
            try
            {
                return New(t);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex);
                return null;
            }
        }

        // ---- Copies for Instantiate.

        static readonly Dictionary<Type, FieldInfo[]> copyPlans = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> plainStructs = new Dictionary<Type, bool>();

        // The fields a copy carries: every instance field of a type of the stand-in (the engine keeps
        // that state itself), the serialized fields of the game's types; none of the core object model's.
        static FieldInfo[] CopyPlan(Type type)
        {
            FieldInfo[] plan;
            if (copyPlans.TryGetValue(type, out plan))
                return plan;
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && !coreTypes.Contains(t); t = t.BaseType)
            {
                bool stub = IsStubType(t);
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsLiteral)
                        continue;
                    if (stub || IsSerialized(f))
                        fields.Add(f);
                }
            }
            plan = fields.ToArray();
            copyPlans[type] = plan;
            return plan;
        }

        static bool IsPlainStruct(Type t)
        {
            bool plain;
            if (plainStructs.TryGetValue(t, out plain))
                return plain;
            plain = true;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Type ft = f.FieldType;
                if (ft.IsPrimitive || ft.IsEnum || ft.IsPointer)
                    continue;
                if (!ft.IsValueType || !IsPlainStruct(ft))
                {
                    plain = false;
                    break;
                }
            }
            plainStructs[t] = plain;
            return plain;
        }

        internal sealed class CopyContext
        {
            // Original -> copy for the objects of the cloned hierarchy, and for the plain objects copied.
            internal readonly Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        }

        internal static void CopyFields(object from, object to, CopyContext ctx)
        {
            foreach (FieldInfo f in CopyPlan(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), ctx));
        }

        static object CopyValue(object value, CopyContext ctx)
        {
            if (value == null)
                return null;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal || value is Type)
                return value;
            object mapped;
            Object uo = value as Object;
            if (uo != null)
                return ctx.map.TryGetValue(uo, out mapped) ? mapped : value;
            Delegate d = value as Delegate;
            if (d != null)
                return CopyDelegate(d, ctx);
            if (t.IsValueType)
            {
                if (IsPlainStruct(t))
                    return value;
                object copy = Activator.CreateInstance(t);
                CopyFields(value, copy, ctx);
                return copy;
            }
            if (ctx.map.TryGetValue(value, out mapped))
                return mapped;
            if (t.IsArray)
            {
                Array source = (Array)value;
                if (source.Rank != 1)
                    return source.Clone();
                Array array = Array.CreateInstance(t.GetElementType(), source.Length);
                ctx.map[value] = array;
                for (int i = 0; i < source.Length; i++)
                    array.SetValue(CopyValue(source.GetValue(i), ctx), i);
                return array;
            }
            IDictionary dict = value as IDictionary;
            if (dict != null && t.IsGenericType)
            {
                IDictionary copy = (IDictionary)New(t);
                ctx.map[value] = copy;
                foreach (DictionaryEntry e in dict)
                    copy[CopyValue(e.Key, ctx)] = CopyValue(e.Value, ctx);
                return copy;
            }
            IList list = value as IList;
            if (list != null && IsList(t))
            {
                IList copy = (IList)New(t);
                ctx.map[value] = copy;
                foreach (object item in list)
                    copy.Add(CopyValue(item, ctx));
                return copy;
            }
            if (IsStubType(t) || IsSerializableClassOrStruct(t))
            {
                object copy = New(t);
                // Because the copy is recorded in the map, two fields that share one plain object,
                // or a cycle, end up sharing one copy; Unity's serializer, without
                // [SerializeReference], gives each field its own copy.
                ctx.map[value] = copy;
                CopyFields(value, copy, ctx);
                return copy;
            }
            return value;
        }

        // A handler on an object of the cloned hierarchy is bound to that object's copy.
        static Delegate CopyDelegate(Delegate d, CopyContext ctx)
        {
            Delegate[] calls = d.GetInvocationList();
            bool changed = false;
            for (int i = 0; i < calls.Length; i++)
            {
                object target = calls[i].Target;
                object mapped;
                if (target != null && ctx.map.TryGetValue(target, out mapped) && !calls[i].Method.IsStatic)
                {
                    calls[i] = Delegate.CreateDelegate(calls[i].GetType(), mapped, calls[i].Method);
                    changed = true;
                }
            }
            return changed ? Delegate.Combine(calls) : d;
        }
    }

    // Instantiate: a GameObject (or a component's GameObject) is cloned with its whole hierarchy: every
    // GameObject (name, tag, layer, active state) and every component of the same type; then the fields
    // are copied (serialized fields deep for the game's types, all fields for the stand-in's types),
    // references into the hierarchy pointing at the copies, references outside kept. The root is named
    // original + "(Clone)"; then Awake/OnEnable run for what is active. Other objects (ScriptableObject,
    // materials...) are copied field by field the same way.
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (!Object.IsAlive(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            Serializer.CopyContext ctx = new Serializer.CopyContext();
            GameObject sourceGo = original as GameObject;
            Component sourceComponent = original as Component;
            if (sourceComponent != null)
                sourceGo = sourceComponent.gameObject;
            if (sourceGo == null)
                return CloneAsset(original, ctx);

            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(sourceGo, ctx, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs)
                Serializer.CopyFields(p.Key, p.Value, ctx);

            Transform st = sourceGo.transform;
            Transform ct = clone.transform;
            ct.localScl = st.localScl;
            if (Object.IsAlive(parent))
            {
                ct.parentTransform = parent;
                parent.childList.Add(ct);
            }
            if (hasPose)
            {
                ct.position = position;
                ct.rotation = rotation;
            }
            else if (ct.parentTransform == null || worldSpace)
            {
                ct.position = st.position;
                ct.rotation = st.rotation;
            }
            else
            {
                ct.localPos = st.localPos;
                ct.localRot = st.localRot;
            }
            clone.name = sourceGo.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs)
                Serializer.FillDefaults(p.Value);
            Engine.RefreshHierarchy(ct);
            return (Object)ctx.map[original];
        }

        static GameObject CloneTree(GameObject source, Serializer.CopyContext ctx, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(source.name, true);
            go.active = source.active;
            go.tag = source.tag;
            go.layer = source.layer;
            go.isStatic = source.isStatic;
            ctx.map[source] = go;
            foreach (Component c in source.components)
            {
                if (c.destroyed)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                Engine.components.Add(copy);
                if (copy is Transform && go.transform == null)
                    go.SetTransform((Transform)copy);
                Behaviour b = c as Behaviour;
                if (b != null)
                    ((Behaviour)copy).enabledFlag = b.enabledFlag;
                ctx.map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in source.transform.childList)
            {
                GameObject childCopy = CloneTree(child.gameObject, ctx, pairs);
                Transform ct = childCopy.transform;
                ct.parentTransform = go.transform;
                go.transform.childList.Add(ct);
                ct.localPos = child.localPos;
                ct.localRot = child.localRot;
                ct.localScl = child.localScl;
            }
            return go;
        }

        static Object CloneAsset(Object original, Serializer.CopyContext ctx)
        {
            Object copy = (Object)Serializer.New(original.GetType());
            ctx.map[original] = copy;
            Serializer.CopyFields(original, copy, ctx);
            copy.name = original.name + "(Clone)";
            ScriptableObject so = copy as ScriptableObject;
            if (so != null)
            {
                Serializer.FillDefaults(so);
                Engine.RegisterScriptableObject(so);
            }
            return copy;
        }
    }
}
