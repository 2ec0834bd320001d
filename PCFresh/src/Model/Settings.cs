/*
 * Keeps one shared settings object, created on first access from the JSON settings file if that
 * file exists and otherwise built empty; Save writes it back to the same path.
 */
using System.IO;
using System.Runtime.Serialization;
using AbCommons.Helper;
using AbCommons.Models;
using MinoDor;

namespace PCFresh.Model
{
    public class Settings : BaseSettings
    {
        private static Settings _settings;

        /// <summary>
        /// Singleton - constructor ist hier nicht public!
        /// </summary>
        private Settings()
        { }


        [IgnoreDataMember]
        public static Settings Instance
        {
            get
            {
                // A missing file and a null deserialization result both fall back to a new
                // instance, and the result is cached so later calls skip the file.
                return _settings ?? (_settings = Load() ?? new Settings());
            }
        }

        public void Save()
        {
            // Writing is skipped unless the shared instance has been set through Instance.
            if (_settings != null)
            {
                base.Save(ApplicationHelper.GetApplicationJsonSettingsPath(AbstractApplication.AppInformation));
            }
        }

        private static Settings Load()
        {
            string fullName = ApplicationHelper.GetApplicationJsonSettingsPath(AbstractApplication.AppInformation);
            if (File.Exists(fullName))
            {
                return SerializationHelper.JsonDeserializeFromFile<Settings>(fullName);
            }
            return null;
        }
    }
}
