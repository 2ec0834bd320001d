using PCFresh.ViewModel.ViewModels.Controls;

namespace PCFresh.View.Views
{
    /// <summary>
    /// Interactive BackupView.
    /// </summary>
    public partial class BackupView
    {
        #region [Constructor]

        /// <summary>
        /// Initializes a new instance of the BackupView class.
        /// </summary>
        public BackupView() => 
            this.InitializeComponent();

        #endregion
    }
}
