using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ddNet.BaseLogic.JSONAbstraction
{
    /// <summary>
    /// Reads a value declared as one of the game's interfaces or abstract classes that has a single implementation
    /// (IAdditionalGameData: PXWAdditionalGameData) as that implementation, so the JSON need not name it. Writing is
    /// left to the default.
    /// </summary>
    internal class SingleImplementationConverter : JsonConverter
    {
        public override bool CanWrite
        {
            get { return false; }
        }

        public override bool CanConvert(Type objectType)
        {
            return Implementation(objectType) != null;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            JObject content = JObject.Load(reader);
            content.Remove("$type");
            object value = Activator.CreateInstance(Implementation(objectType));
            using (JsonReader contentReader = content.CreateReader())
            {
                serializer.Populate(contentReader, value);
            }
            return value;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        private static Type Implementation(Type declared)
        {
            if (!(declared.IsInterface || declared.IsAbstract) || declared.Assembly != typeof(JsonHelper).Assembly || declared.IsGenericType)
            {
                return null;
            }
            Type[] implementations = declared.Assembly.GetTypes()
                .Where(type => type.IsClass && !type.IsAbstract && !type.IsGenericTypeDefinition && declared.IsAssignableFrom(type)).ToArray();
            return implementations.Length == 1 ? implementations[0] : null;
        }
    }
}
