// Stand-in for the Unity engine: JsonUtility (handed on to Newtonsoft.Json with Unity's rules:
// serialized fields only, object references as {"instanceID": n}) and the serializer's defaults for
// new components and assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            return obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }
        public static T FromJson<T>(string json)
        {
            object v = FromJson(json, typeof(T));
            return v == null ? default(T) : (T)v;
        }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json) || json.Trim() == "null") return null;
            return JsonConvert.DeserializeObject(json, type, settings);
        }

        // Fields Unity serializes: public or [SerializeField], not [NonSerialized]; objects made without a constructor.
        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type) { return Serializer.Fields(type).Cast<MemberInfo>().ToList(); }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
            protected override JsonObjectContract CreateObjectContract(Type type)
            {
                JsonObjectContract c = base.CreateObjectContract(type);
                if (!type.IsValueType && type.GetConstructor(Type.EmptyTypes) == null)
                {
                    c.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(type);
                    c.DefaultCreatorNonPublic = false;
                }
                return c;
            }
            protected override JsonContract CreateContract(Type type)
            {
                JsonContract c = base.CreateContract(type);
                // A Unity object, including the root object given to ToJson, is written as
                // {"instanceID": n}. Unity's JsonUtility.ToJson on a MonoBehaviour or
                // ScriptableObject writes that object's serialized fields instead.
                if (typeof(Object).IsAssignableFrom(type)) c.Converter = new ReferenceConverter();
                return c;
            }
        }

        class ReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type t) { return typeof(Object).IsAssignableFrom(t); }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteStartObject();
                writer.WritePropertyName("instanceID");
                writer.WriteValue(value is Object o && o ? o.GetInstanceID() : 0);
                writer.WriteEndObject();
            }
            public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer)
            {
                JToken token = JToken.Load(reader);
                Object o = token.Type == JTokenType.Object ? Object.FindById((int?)token["instanceID"] ?? 0) : null;
                return t.IsInstanceOfType(o) ? o : null;
            }
        }
    }

    static class Serializer
    {
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            var list = new List<FieldInfo>();
            // Fields are picked by visibility and attributes alone, not by field type. So a
            // Dictionary field, or a field of a class without [Serializable], is written and read
            // here, while Unity's serializer skips it.
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
            return list;
        }

        /// <summary>As Unity does for a new component or asset: null serialized fields get "", empty arrays and lists, and new [Serializable] class instances.</summary>
        internal static void FillDefaults(object o, int depth = 0)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(o) != null || typeof(Object).IsAssignableFrom(t)) continue;
                object v = null;
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                else if (t.IsClass && t.IsSerializable && !t.IsAbstract && t.Namespace != "System")
                {
                    v = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
                    FillDefaults(v, depth + 1);
                }
                if (v != null) f.SetValue(o, v);
            }
        }
    }
}
