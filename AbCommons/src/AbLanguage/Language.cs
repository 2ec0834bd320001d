using System;
using System.Collections.Generic;
using System.IO;
using AbLanguage.Interface;
using AbLanguage.Model;
using Newtonsoft.Json;

namespace AbLanguage
{
    /// <summary>
    /// Translation table read from a language file:
    /// <c>{ "Name": "English", "Culture": "en-US", "Translations": { "key": "text", ... } }</c>.
    /// </summary>
    public class Language : ILanguage
    {
        private Dictionary<string, string> _translations = new Dictionary<string, string>();

        public Language(string languageFilePath)
        {
            Load(languageFilePath);
        }

        public event Action<LanguageMeta> LanguageChanged;

        public LanguageMeta CurrentLanguage { get; private set; }

        public IReadOnlyDictionary<string, string> Translations => _translations;

        /// <summary>
        /// Loads the translations of a language file and tells the listeners of <see cref="LanguageChanged"/>.
        /// </summary>
        public void Load(string languageFilePath)
        {
            var file = JsonConvert.DeserializeObject<LanguageFile>(File.ReadAllText(languageFilePath));
            _translations = file?.Translations ?? new Dictionary<string, string>();
            CurrentLanguage = new LanguageMeta { Name = file?.Name, Culture = file?.Culture };
            LanguageChanged?.Invoke(CurrentLanguage);
        }

        public string GetTranslation(string key)
        {
            return key != null && _translations.TryGetValue(key, out var text) ? text : key;
        }

        private class LanguageFile
        {
            public string Name { get; set; }
            public string Culture { get; set; }
            public Dictionary<string, string> Translations { get; set; }
        }
    }
}
