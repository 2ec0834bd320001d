/*
 * Holds one shared instance of each window command (close, show, minimize, size toggle) as static
 * read-only fields for reuse anywhere.
 */
using PCFresh.ViewModel.Commands;
using System.Windows;
using System.Windows.Controls;

namespace PCFresh.Helper;

public static class CommandHelper
{
    public static readonly CloseApplicationCommand CloseApplication = new();
    public static readonly ShowApplicationCommand ShowApplication = new();
    public static readonly MinimizeApplicationCommand MinimizeApplication = new();
    public static readonly ToggleApplicationSizeCommand ToggleApplication = new();
}
