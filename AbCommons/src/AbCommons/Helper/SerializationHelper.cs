/*
 * Writes objects to JSON files and reads them back with Json.NET. One shared settings object
 * indents the output, lets a private parameterless constructor build the object and, through the
 * nested resolver, lets non-public setters be filled on read. BaseSettings uses the same settings
 * to fill and save itself.
 */
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace AbCommons.Helper
{
    /// <summary>
    /// JSON files. Reading fills non-public constructors and setters too.
    /// </summary>
    public static class SerializationHelper
    {
        /// <summary>
        /// BaseSettings passes this to PopulateObject too, so a change here changes how every
        /// settings file is read and written.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ContractResolver = new NonPublicSetterResolver(),
            Formatting = Formatting.Indented
        };

        public static void JsonSerializeToFile<T>(T obj, string path)
        {
            // A bare file name such as "a.json" has an empty folder part, so no folder is created
            // and the file lands in the working directory.
            var folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }

            // An existing file at the path is replaced, not appended to.
            File.WriteAllText(path, JsonConvert.SerializeObject(obj, Settings));
        }

        /// <exception cref="FileNotFoundException">There is no file at <paramref name="path"/>.</exception>
        public static T JsonDeserializeFromFile<T>(string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("No such JSON file.", path);
            }

            return JsonConvert.DeserializeObject<T>(File.ReadAllText(path), Settings);
        }

        private class NonPublicSetterResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                // The base resolver leaves a property with a private setter unwritable;
                // GetSetMethod(true) also finds non-public setters, so e.g. "public int Id { get;
                // private set; }" is filled on read, while a get-only property has no setter and
                // stays unwritable.
                if (!property.Writable && member is PropertyInfo info && info.GetSetMethod(true) != null)
                {
                    property.Writable = true;
                }

                return property;
            }
        }
    }
}
