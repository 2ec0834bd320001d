/*
 * Switches the app to the mini-tools view when the bound event fires. It does this by finding the
 * hosting window and calling the view-change method of that window's main view model.
 */
using System.Windows;
using System.Windows.Controls;
using AbCommons.Helper;
using PCFresh.Model.Enums;
using PCFresh.View.Windows;
using PCFresh.ViewModel.ViewModels;

namespace PCFresh.View.Views;

/// <summary>
/// Interaktionslogik für AssistantView.xaml
/// </summary>
public partial class AssistantView : PageBase
{
    public AssistantView()
    {
        InitializeComponent();
    }

    private void GotoDestination(object sender, RoutedEventArgs e)
    {
        // Expects the nearest Window ancestor to be a MainWindow whose DataContext is a
        // MainViewModel, as the casts below require.
        var window = ViewHelper.FindVisualParent<Window>(this);
        var view   = PcfView.MiniTools;
        ((MainViewModel)((MainWindow)window)!.DataContext).InvokeViewChanged(view, false, null);
    }
}
