using System.IO;
using System.Windows;
using AbCommons.Helper;
using AbCommons.Models;
using AbLanguage;
using AbLanguage.Model;
using AbLog.Commons;
using MinoDor;
using PCFresh.Model;
using PCFresh.View.Windows;
using PCFresh.ViewModel.ViewModels;
using RecommendationProvider;
using SystemCrawler;

namespace PCFresh
{
    /// <summary>
    /// The program's start: sets what every part reads about the program, records the machine's facts for the
    /// recommendations, then shows the main window.
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// The program's translation file, beside the program.
        /// </summary>
        private const string LanguageFile = "Languages/en-US.json";

        /// <summary>
        /// True in the edition sold through Lanvenex; nothing sets it in this one.
        /// </summary>
        public static bool IsLanvenexOnline { get; set; }

        public static AppSettings Settings { get; private set; }

        /// <summary>
        /// The PowerNow state shared by its tile and its screen.
        /// </summary>
        public static PowerNowViewModel PowerNowViewModel { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            AppInformation = new AppInformation { AppName = "PCFresh", CompanyName = "PCFresh", Title = "PC Fresh", Version = 1.0 };
            Log = new FileLog(Path.Combine(ApplicationPathHelper.GetApplicationLocalAppDataPath(AppInformation), "PCFresh.log"));
            Language = new Language(Path.Combine(ApplicationPathHelper.GetApplicationPath(), LanguageFile));
            Language.LanguageChanged += OnLanguageChanged;
            OnLanguageChanged(Language.CurrentLanguage);

            Settings = new AppSettings(ApplicationHelper.GetApplicationJsonSettingsPath(AppInformation));
            PowerNowViewModel = new PowerNowViewModel();

            // The recommendations read the machine's facts and the autostarts seen at earlier starts.
            var crawler = new SystemCrawlerController(AppInformation, Language, Log);
            if (!crawler.HasSettingsFile())
            {
                crawler.CrawlSystem();
                crawler.WriteAndSaveToJson();
            }

            new RecommendationController(AppInformation, Language, Log).RegisterAutostarts();

            MainWindow = new MainWindow();
            MainWindow.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            Settings?.Save(ApplicationHelper.GetApplicationJsonSettingsPath(AppInformation));
            base.OnExit(e);
        }

        /// <summary>
        /// Every text is also a resource, for the views' DynamicResource lookups.
        /// </summary>
        private void OnLanguageChanged(LanguageMeta language)
        {
            foreach (var translation in Language.Translations)
            {
                Resources[translation.Key] = translation.Value;
            }
        }
    }
}
