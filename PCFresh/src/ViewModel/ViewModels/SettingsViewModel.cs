using System.Collections.Generic;
using System.IO;
using System.Linq;
using AbCommons.Helper;
using AbCommons.ViewModels;
using MinoDor;
using PCFresh.Model;

namespace PCFresh.ViewModel.ViewModels
{
    /// <summary>
    /// The settings screen: the program's language and its general settings, which the program saves on exit.
    /// </summary>
    public class SettingsViewModel : BaseViewModel
    {
        /// <summary>
        /// The language files ("en-US.json", ...) lie in the Languages folder next to the program.
        /// </summary>
        private readonly string _languageFolder = Path.Combine(ApplicationPathHelper.GetApplicationPath(), "Languages");

        public AppSettings Settings => App.Settings;

        /// <summary>
        /// The cultures that have a language file.
        /// </summary>
        public List<string> Languages => Directory.Exists(_languageFolder)
            ? Directory.GetFiles(_languageFolder, "*.json").Select(Path.GetFileNameWithoutExtension).ToList()
            : new List<string>();

        /// <summary>
        /// Choosing a culture loads its language file, which tells the language's listeners.
        /// </summary>
        public string SelectedLanguage
        {
            get => AbstractApplication.Language.CurrentLanguage?.Culture;
            set
            {
                AbstractApplication.Language.Load(Path.Combine(_languageFolder, value + ".json"));
                InvokePropertyChanged();
            }
        }
    }
}
