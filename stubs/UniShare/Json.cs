// Stand-in for UniShare's bundled JsonFx-style serializer (UniShare.Json): public fields and properties by name, enums from name or number; the parsing is done by Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace UniShare.Json
{
    public class JsonReader
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { Converters = { new UntypedConverter(), new ExactNameConverter() } };

        /// <summary>Untyped values come back as Dictionary&lt;string, object&gt;, object[], int/long/double, string, bool or null.</summary>
        public static T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value, Settings);
        }

        // Fills a class member by member, matching JSON names to public fields and properties exactly (Newtonsoft alone would also match other letter cases).
        private class ExactNameConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return objectType.IsClass && objectType != typeof(string) && objectType != typeof(object) && !typeof(System.Collections.IEnumerable).IsAssignableFrom(objectType);
            }

            public override bool CanWrite
            {
                get { return false; }
            }

            public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken token = JToken.Load(reader);
                if (token.Type == JTokenType.Null)
                    return null;
                var contract = (Newtonsoft.Json.Serialization.JsonObjectContract)serializer.ContractResolver.ResolveContract(objectType);
                object target = contract.DefaultCreator();
                foreach (JProperty property in ((JObject)token).Properties())
                {
                    Newtonsoft.Json.Serialization.JsonProperty member = contract.Properties.FirstOrDefault(p => p.UnderlyingName == property.Name && p.Writable);
                    if (member != null)
                        member.ValueProvider.SetValue(target, property.Value.ToObject(member.PropertyType, serializer));
                }
                return target;
            }

            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }

        private class UntypedConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(object);
            }

            public override bool CanWrite
            {
                get { return false; }
            }

            public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                return Plain(JToken.Load(reader));
            }

            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }

            private static object Plain(JToken token)
            {
                switch (token.Type)
                {
                    case JTokenType.Object:
                        var dictionary = new Dictionary<string, object>();
                        foreach (JProperty property in ((JObject)token).Properties())
                            dictionary[property.Name] = Plain(property.Value);
                        return dictionary;
                    case JTokenType.Array:
                        return token.Select(Plain).ToArray();
                    case JTokenType.Integer:
                        long number = (long)token;
                        return number >= int.MinValue && number <= int.MaxValue ? (object)(int)number : number;
                    case JTokenType.Null:
                    case JTokenType.Undefined:
                        return null;
                    default:
                        return ((JValue)token).Value;
                }
            }
        }
    }

    public class JsonWriter
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { Converters = { new StringEnumConverter() } };

        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, Settings);
        }
    }
}

namespace UniShare.ES2 { internal class __NamespaceOnly { } }
