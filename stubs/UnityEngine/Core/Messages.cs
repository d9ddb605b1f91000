// Stands in for the Unity engine's script messaging (Awake, Update, SendMessage...): methods found by name
// through the class hierarchy, private ones too, cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The most derived instance method of that name with that many parameters, or null.
        internal static MethodInfo Find(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            MethodInfo found;
            if (cache.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameterCount)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                    break;
            }
            cache[key] = found;
            return found;
        }

        internal static bool Has(MonoBehaviour target, string name)
        {
            return Find(target.GetType(), name, 0) != null;
        }

        // Calls a parameterless message; one returning IEnumerator runs as a coroutine. Exceptions are logged.
        internal static void Call(MonoBehaviour target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, 0);
            if (m == null)
                return;
            Invoke(target, m, null);
        }

        internal static bool Send(MonoBehaviour target, string name, object value)
        {
            MethodInfo one = Find(target.GetType(), name, 1);
            if (one != null)
            {
                Type p = one.GetParameters()[0].ParameterType;
                if (value == null ? !p.IsValueType : p.IsInstanceOfType(value))
                {
                    Invoke(target, one, new object[] { value });
                    return true;
                }
            }
            MethodInfo none = Find(target.GetType(), name, 0);
            if (none != null)
            {
                Invoke(target, none, null);
                return true;
            }
            if (one != null)
                Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name
                    + ": the value does not fit its parameter.");
            return false;
        }

        static void Invoke(MonoBehaviour target, MethodInfo m, object[] args)
        {
            object result;
            try
            {
                result = m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return;
            }
            IEnumerator routine = result as IEnumerator;
            if (routine != null && !target.destroyed && target.gameObject.activeInHierarchy)
                Coroutines.Start(target, routine, null);
        }
    }
}
