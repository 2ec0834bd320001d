/*
 * Signature for view-change handlers: target view, fullscreen flag and an untyped parameter.
 */
using PCFresh.Model.Enums;
using AbCommons.ViewModels;

namespace PCFresh.ViewModel.ViewModels;

public delegate void ViewChanged (PcfView view, bool fullscreen, object parameter);
