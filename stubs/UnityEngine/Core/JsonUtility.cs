// Stands in for the Unity engine's JsonUtility: the serializer's fields (public or [SerializeField]), no
// properties, no UnityEngine.Object references; the JSON work is Newtonsoft.Json's.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                Stack<Type> chain = new Stack<Type>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    chain.Push(t);
                foreach (Type t in chain)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (Serializer.IsSerialized(f) && !typeof(Object).IsAssignableFrom(f.FieldType))
                            members.Add(f);
                    }
                }
                return members;
            }

            // As Unity's serializer, a class with no parameterless constructor is still made (uninitialized).
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (contract.DefaultCreator == null)
                    contract.DefaultCreator = () => Serializer.New(objectType);
                return contract;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore
        };

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
                return "";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            // Unity's FromJson throws an ArgumentException for a type derived from
            // UnityEngine.Object, such as MonoBehaviour or ScriptableObject, and points to
            // FromJsonOverwrite instead; this stub has no such check.
            object result = Serializer.New(type);
            JsonConvert.PopulateObject(json, result, settings);
            Serializer.FillDefaults(result);
            return result;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json))
                return;
            JsonConvert.PopulateObject(json, objectToOverwrite, settings);
            Serializer.FillDefaults(objectToOverwrite);
        }
    }
}
