// Stand-in for Unity's JsonUtility, handing on to Newtonsoft.Json with Unity's rules: fields only
// (public or [SerializeField]), no properties or dictionaries, lists replaced rather than appended,
// and ISerializationCallbackReceiver called on every nested object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings _Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj) => ToJson(obj, false);
        /// <summary>
        /// Unity writes a null field of a [Serializable] class as an object with default values;
        /// here Newtonsoft writes it as null and reads it back as null.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint) =>
            JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, _Settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, _Settings);

        private class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                Serialization.Fields(objectType).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
                {
                    contract.OnSerializingCallbacks.Add((o, _) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    contract.OnDeserializedCallbacks.Add((o, _) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                return contract;
            }
        }
    }
}
