using System;
using Newtonsoft.Json.Serialization;

namespace ddNet.BaseLogic.JSONAbstraction
{
    /// <summary>
    /// Names the game's own types in "$type" by full name, and reads them back by full or simple name. Types from
    /// elsewhere are written as Newtonsoft would and are not read from JSON, so data cannot create them.
    /// </summary>
    internal class GameTypeBinder : ISerializationBinder
    {
        private readonly DefaultSerializationBinder fallback = new DefaultSerializationBinder();

        public Type BindToType(string assemblyName, string typeName)
        {
            Type type = JsonHelper.FindType(typeName);
            if (type == null)
            {
                throw new Newtonsoft.Json.JsonSerializationException("Unknown type in JSON: " + typeName);
            }
            return type;
        }

        public void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            if (serializedType.Assembly == typeof(GameTypeBinder).Assembly && !serializedType.IsGenericType)
            {
                assemblyName = null;
                typeName = serializedType.FullName;
                return;
            }
            fallback.BindToName(serializedType, out assemblyName, out typeName);
        }
    }
}
