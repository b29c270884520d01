/*
 * Stands in for Bayat's SaveGamePro: SaveGame keeps each value as JSON (Newtonsoft.Json) in a file
 * named by its identifier under Application.persistentDataPath.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace BayatGames.SaveGamePro
{
    public static class SaveGame
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new SettableMembersResolver(),
            Converters = { new VectorConverter() }
        };

        public static void Save<T>(string identifier, T value)
        {
            File.WriteAllText(Application.persistentDataPath + "/" + identifier, JsonConvert.SerializeObject(value, settings));
        }

        public static T Load<T>(string identifier)
        {
            string path = Application.persistentDataPath + "/" + identifier;
            if (!File.Exists(path))
                return default(T);
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(path), settings);
        }

        public static T LoadWWW<T>(string identifier, byte[] bytes)
        {
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(bytes), settings);
        }
    }

    // Public fields and the properties that can be set back, as the save format holds.
    class SettableMembersResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            property.Ignored |= !property.Writable;
            return property;
        }
    }

    // Vector2 and Vector3 as their x, y (and z) fields only.
    class VectorConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Vector2) || objectType == typeof(Vector3);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            Vector3 v = value is Vector2 v2 ? new Vector3(v2.x, v2.y, 0) : (Vector3)value;
            writer.WriteStartObject();
            writer.WritePropertyName("x");
            writer.WriteValue(v.x);
            writer.WritePropertyName("y");
            writer.WriteValue(v.y);
            if (value is Vector3)
            {
                writer.WritePropertyName("z");
                writer.WriteValue(v.z);
            }
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject o = JObject.Load(reader);
            if (objectType == typeof(Vector2))
                return new Vector2((float)o["x"], (float)o["y"]);
            return new Vector3((float)o["x"], (float)o["y"], (float)o["z"]);
        }
    }
}
