using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using ExplorerNavigationEditor;
using ExplorerNavigationEditor.Model.Enums;
using ExplorerNavigationEditor.Model.Interface;
using MinoDor;

namespace PCFresh.ViewModel.ViewModels
{
    /// <summary>
    /// The Explorer navigation editor: for the chosen category the entries the navigation pane shows and the
    /// candidates that can be added. Both lists are read again from the registry after every change.
    /// </summary>
    public class ExplorerNavigationEditorViewModel : BaseViewModel
    {
        private readonly NavigationEditorController _controller;
        private ExplorerCategory _category = ExplorerCategory.Favourites;

        public ExplorerNavigationEditorViewModel()
        {
            _controller = new NavigationEditorController(AbstractApplication.Language, AbstractApplication.Log);
            SelectCategoryCommand = new RelayCommand(o => { _category = (ExplorerCategory)o; Load(); });
            AddEntryCommand = new RelayCommand(o => { _controller.CreateSidebarEntry((IExplorerCandidate)o); Load(); });
            RemoveEntryCommand = new RelayCommand(o => { _controller.RemoveSidebarEntry((IExplorerEntry)o); Load(); });
            Load();
        }

        public ObservableCollection<IExplorerEntry> Entries { get; } = new ObservableCollection<IExplorerEntry>();

        /// <summary>
        /// The category's candidates whose kind is not in the pane yet.
        /// </summary>
        public ObservableCollection<IExplorerCandidate> Candidates { get; } = new ObservableCollection<IExplorerCandidate>();

        /// <summary>
        /// Parameter: the <see cref="ExplorerCategory"/> to show.
        /// </summary>
        public ICommand SelectCategoryCommand { get; }

        /// <summary>
        /// Parameter: the <see cref="IExplorerCandidate"/> to add.
        /// </summary>
        public ICommand AddEntryCommand { get; }

        /// <summary>
        /// Parameter: the <see cref="IExplorerEntry"/> to remove.
        /// </summary>
        public ICommand RemoveEntryCommand { get; }

        /// <summary>
        /// The controller answers null when a category's registry keys cannot be read; the lists stay empty then.
        /// </summary>
        private void Load()
        {
            Entries.Clear();
            Candidates.Clear();
            foreach (IExplorerEntry entry in _controller.GetCurrentSidebarEntries(_category) ?? new List<IExplorerEntry>())
            {
                Entries.Add(entry);
            }
            foreach (IExplorerCandidate candidate in _controller.GetSideBarCandidates(_category) ?? new List<IExplorerCandidate>())
            {
                if (!Entries.Any(e => string.Equals(e.RegistryID, candidate.RegistryID, StringComparison.OrdinalIgnoreCase)))
                {
                    Candidates.Add(candidate);
                }
            }
        }
    }
}
