/*
 * Maps a mini-tool selection from the UI to a view change on the main view model. The command
 * parameter is a MinitoolType, which is translated into a PcfView and passed to MainViewModel. The
 * disk-space tool instead starts an external executable and returns to the mini tools view, or to
 * the error page if the start fails. The two visibility properties hide the open-with and explorer
 * editor entries when App.IsLanvenexOnline is set.
 */
using AbCommons.ViewModels;
using PCFresh.ViewModel.ViewModels;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using AbCommons.Commands;
using PCFresh.Model.Enums;
using System.IO;
using AbCommons.Helper;
using MinoDor;

namespace PCFresh.ViewModel.ViewModels
{
    public class MiniToolsViewModel : BaseViewModel
    {
        private readonly MainViewModel _mainViewModel;
        
        #region private Properties

        /// <summary>
        /// Defaults to Visible, because it is the zero value of the enum; only the constructor
        /// collapses it.
        /// </summary>
        private Visibility _openWithVisibility;

        private Visibility _explorerEditorVisibility;

        #endregion
        

        #region public properties

        public Visibility OpenWithVisibility
        {
            get => _openWithVisibility;
            set => SetProperty(ref _openWithVisibility, value);
        }
        
        public Visibility ExplorerEditorVisibility
        {
            get => _explorerEditorVisibility;
            set => SetProperty(ref _explorerEditorVisibility, value);
        }

        #endregion

        #region Commands

        public ICommand GoToDestinationCommand { get; }

        #endregion

        #region Constructor

        public MiniToolsViewModel (MainViewModel mainViewModel)
        {
            GoToDestinationCommand = new RelayCommand(GoToDestination);
            _mainViewModel = mainViewModel;

            // Checked once at construction, so a later change to the flag does not change these
            // visibilities.
            if (App.IsLanvenexOnline)
            {
                ExplorerEditorVisibility = Visibility.Collapsed;
                OpenWithVisibility = Visibility.Collapsed;
            }
        }

        #endregion

        #region private Methods

        private void GoToDestination(object obj)
        {
            // Any other parameter, including null, returns without changing the view.
            if (!(obj is MinitoolType gotoType)) return;

            PcfView view;

            switch (gotoType)
            {
                case MinitoolType.Systeminformation:
                    view = PcfView.SystemInformation;
                    break;
                case MinitoolType.MemoryOptimization:
                    view = PcfView.MemoryOptimization;
                    break;
                case MinitoolType.Assistant:
                    view = PcfView.Assistant;
                    break;
                case MinitoolType.OpenWith:
                    view = PcfView.OpenWithList;
                    break;
                case MinitoolType.DiskspaceConsumption:
                    // The executable is resolved under the application folder, e.g.
                    // <appPath>\FolderVisualizer\FolderVisualizer.exe.
                    var visualizerPath = Path.Combine(ApplicationPathHelper.GetApplicationPath(), @"FolderVisualizer\FolderVisualizer.exe");

                    try
                    {
                        Process.Start(visualizerPath);
                        // The visualizer runs as its own process, so navigation stays on the mini
                        // tools view.
                        view = PcfView.MiniTools;
                    }
                    catch (Exception e)
                    {
                        // Logs the path that failed to start together with the exception.
                        AbstractApplication.Log.Error(visualizerPath, e);
                        view = PcfView.ErrorPage;
                    }

                    break;
                case MinitoolType.ExplorerEditor:
                    view = PcfView.ExplorerEditor;
                    break;
                // Enum values not matched above fall back to the dashboard.
                default:
                    view = PcfView.Dashboard;
                    break;
            }

            // Every branch assigns view, so each valid selection causes exactly one view change.
            _mainViewModel.InvokeViewChanged(view, false, null);
        }

        #endregion
    }
}
