using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ddNet.BaseLogic.JSONAbstraction
{
    /// <summary>
    /// The game's one way into JSON (saved games, hub signals and replies, server pushes); hands on to
    /// Newtonsoft.Json. Where a value's type differs from the declared one (a turn action in a list of
    /// ddNetMessageBase, the game's statistics) a "$type" property names it by the type's full or simple name,
    /// anywhere in the object. An interface with a single implementation (IAdditionalGameData) needs no "$type".
    /// </summary>
    public static class JsonHelper
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            MetadataPropertyHandling = MetadataPropertyHandling.ReadAhead,
            SerializationBinder = new GameTypeBinder(),
            Converters = { new SingleImplementationConverter() }
        };

        private static Dictionary<string, Type> gameTypes;

        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, settings);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        public static object Deserialize(string json, Type type)
        {
            return JsonConvert.DeserializeObject(json, type, settings);
        }

        /// <summary>
        /// The game's own (non-generic) type with this full name, or with this simple name; null when there is none.
        /// </summary>
        public static Type FindType(string name)
        {
            if (gameTypes == null)
            {
                Dictionary<string, Type> types = new Dictionary<string, Type>();
                foreach (Type type in typeof(JsonHelper).Assembly.GetTypes())
                {
                    if (type.IsGenericTypeDefinition || type.FullName == null || type.FullName.Contains("+") || type.FullName.Contains("<"))
                    {
                        continue;
                    }
                    types[type.FullName] = type;
                    if (!types.ContainsKey(type.Name))
                    {
                        types[type.Name] = type;
                    }
                }
                gameTypes = types;
            }
            Type found;
            gameTypes.TryGetValue(name ?? string.Empty, out found);
            return found;
        }
    }
}
