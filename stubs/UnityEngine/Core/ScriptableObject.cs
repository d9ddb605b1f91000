// Stands in for the Unity engine's ScriptableObject (data assets made with CreateInstance).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        // Fields filled as the serializer would, then Awake and OnEnable.
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serializer.FillDefaults(so);
            Engine.RegisterScriptableObject(so);
            so.CallMessage("Awake");
            so.CallMessage("OnEnable");
            return so;
        }

        internal void CallMessage(string message)
        {
            System.Reflection.MethodInfo m = null;
            for (Type t = GetType(); t != null && t != typeof(ScriptableObject) && m == null; t = t.BaseType)
            {
                m = t.GetMethod(message, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            if (m == null)
                return;
            try
            {
                m.Invoke(this, null);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }
}
