namespace PCFresh.View.Views
{
    /// <summary>
    /// The Adjustments screen: the catalogue of Windows adjustments, the desktop "New" menu entries and the
    /// hidden drives. Each part builds its own view model in the XAML.
    /// </summary>
    public partial class AdjustmentsView
    {
        public AdjustmentsView() =>
            this.InitializeComponent();
    }
}
