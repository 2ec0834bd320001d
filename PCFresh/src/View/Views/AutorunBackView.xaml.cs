/*
 * A page with two handlers that both switch the app back to the autorun view through the
 * MainViewModel of the enclosing MainWindow. The second handler first runs the create-entry
 * command of its AutorunCreationViewModel data context.
 */
using System.Windows;
using System.Windows.Controls;
using AbCommons.Helper;
using PCFresh.Model.Enums;
using PCFresh.View.Windows;
using PCFresh.ViewModel.ViewModels;

namespace PCFresh.View.Views;

/// <summary>
/// Interaktionslogik für AutorunBackView.xaml
/// </summary>
public partial class AutorunBackView : PageBase
{
    public AutorunBackView()
    {
        InitializeComponent();
    }

    private void GotoDestination(object sender, RoutedEventArgs e)
    {
        var window = ViewHelper.FindVisualParent<Window>(this);
        var view   = PcfView.Autorun;
        ((MainViewModel)((MainWindow)window)!.DataContext).InvokeViewChanged(view, false, null);
    }

    /// <summary>
    /// Runs the command first, then reuses GotoDestination, so the entry is requested before the
    /// page is left.
    /// </summary>
    private void CreateEntryAndLeave(object sender, RoutedEventArgs e)
    {
        (DataContext as AutorunCreationViewModel)!.CreateEntryCommand.Execute(null);
        GotoDestination(sender, e);
    }
}
