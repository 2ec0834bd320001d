using System.IO;
using AbCommons.Helper;
using Newtonsoft.Json;

namespace AbCommons.Models
{
    /// <summary>
    /// Settings kept as a JSON file.
    /// </summary>
    public class BaseSettings
    {
        public BaseSettings()
        {
        }

        /// <summary>
        /// Fills the settings from the JSON file at <paramref name="path"/>, when there is one.
        /// </summary>
        public BaseSettings(string path)
        {
            if (File.Exists(path))
            {
                JsonConvert.PopulateObject(File.ReadAllText(path), this, SerializationHelper.Settings);
            }
        }

        /// <summary>
        /// Writes these settings (with the properties of the derived class) as JSON to <paramref name="path"/>.
        /// </summary>
        public void Save(string path)
        {
            SerializationHelper.JsonSerializeToFile<object>(this, path);
        }
    }
}
