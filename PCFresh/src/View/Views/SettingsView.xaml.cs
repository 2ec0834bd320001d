using AbCommons.Helper;
using AbLanguage.Model;
using AbTelemetry.Model;
using PCFresh.Helper;
using System;
using System.Windows;
using System.Windows.Controls;
using static PCFresh.ViewModel.ViewModels.Controls.CredentialsViewModel;

namespace PCFresh.View.Views
{
    /// <summary>
    /// Interactive SettingsView.
    /// </summary>
    public partial class SettingsView
    {
        #region Constructor

        public SettingsView()
        {
            this.InitializeComponent();
            MinoDor.AbstractApplication.Language.LanguageChanged += OnLanguageChanged;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Runs for every language change and rebuilds non-string button content, so its texts
        /// follow the new language.
        /// </summary>
        private void OnLanguageChanged(LanguageMeta newLanguage)
        {
            // It is not a bug, it's a feature - it refreshes the buttons by setting the content to null and back again.
            var knownButtons = this.GetVisualChildren<Button>(true);

            foreach (var button in knownButtons)
            {
                var content = button.Content;
                // This check just prevents a bil useless operation.
                if (!(content is String))
                {
                    // Assigning the same object again would change nothing. Clearing to null first
                    // makes WPF regenerate the presented content.
                    button.Content = null;
                    button.Content = content;
                }
            }
        }

        #endregion
    }
}
