namespace PCFresh.View.Views
{
    /// <summary>
    /// The developer test screen: opens the program's dialogs and names the button pressed.
    /// </summary>
    public partial class DeveloperView
    {
        public DeveloperView() =>
            this.InitializeComponent();
    }
}
