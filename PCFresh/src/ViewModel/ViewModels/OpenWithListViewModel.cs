using System.Collections.Generic;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using MinoDor;
using OWL;
using OWL.Models;

namespace PCFresh.ViewModel.ViewModels
{
    /// <summary>
    /// The open-with list screen: scans the file extensions and the programs offered for them, and removes the
    /// entries whose program cannot be found. Both run in the background; the list is shown when a scan ends.
    /// </summary>
    public class OpenWithListViewModel : BaseViewModel
    {
        private readonly OpenWithListLogic _logic;
        private IEnumerable<FileExtensionEntry> _entries;

        public OpenWithListViewModel()
        {
            _logic = new OpenWithListLogic(AbstractApplication.Log);
            _logic.Finished += (sender, e) => Entries = _logic.Entries;
            // After cleaning the registry is read again, so the list shows what is left.
            _logic.FinishedCleaning += (sender, e) => _logic.Start();

            ScanCommand = new RelayCommand(o => _logic.Start());
            StopCommand = new RelayCommand(o => _logic.Stop());
            CleanCommand = new RelayCommand(o => _logic.Clean());
        }

        /// <summary>
        /// The extensions of the last scan; null before the first one ends.
        /// </summary>
        public IEnumerable<FileExtensionEntry> Entries
        {
            get => _entries;
            private set => SetProperty(ref _entries, value);
        }

        public ICommand ScanCommand { get; }

        public ICommand StopCommand { get; }

        public ICommand CleanCommand { get; }
    }
}
