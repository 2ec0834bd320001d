/*
 * Shows the entries registered for the context menu's New submenu and lets the user add or remove
 * them through ContextEditorController. The collection is loaded once in the constructor and then
 * kept in step by hand: each successful create or delete also updates Entries. InfoText carries
 * the last error message or is cleared on success.
 */
using AbCommons.Commands;
using AbCommons.ViewModels;
using ContextMenuEditor;
using ContextMenuEditor.Model;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace PCFresh.ViewModel.ViewModels.Controls
{
    public class NewEntryManagementViewModel : BaseViewModel
    {
        private readonly ContextEditorController _controller;

        private string _newEntry;
        public ObservableCollection<NewEntry> Entries { get; }
        /// <summary>
        /// The command does not hear of the text by itself, so each change tells it to ask CanExecute again.
        /// </summary>
        public string NewEntry
        {
            get => _newEntry;
            set
            {
                if (SetProperty(ref _newEntry, value))
                    ((RelayCommand)CreateNewEntryCommand).RaiseCanExecuteChanged();
            }
        }

        private string _infoText;

        public string InfoText { get => _infoText; private set => SetProperty(ref _infoText, value); }

        public ICommand CreateNewEntryCommand { get; }
        public ICommand RemoveEntryCommand { get; }

        public NewEntryManagementViewModel()
        {
            _controller = new ContextEditorController(MinoDor.AbstractApplication.Log);
            // Items returned for ContextMenuItem.New are cast to NewEntry and loaded once here;
            // registry changes made elsewhere later are not picked up.
            Entries = new ObservableCollection<NewEntry>(_controller.GetEntries(ContextMenuItem.New).Cast<NewEntry>().ToList());

            CreateNewEntryCommand = new RelayCommand(CreateNewEntry, CanCreateNewEntry);
            RemoveEntryCommand = new RelayCommand(DeleteNewEntry);
            InfoText = "";
        }

        /// <summary>
        /// Disables creation while the text is null, empty or whitespace only.
        /// </summary>
        private bool CanCreateNewEntry(object obj)
        {
            return !string.IsNullOrWhiteSpace(NewEntry);
        }

        private void DeleteNewEntry(object obj)
        {
            try
            {
                // The command parameter must be the NewEntry row to delete; its registry key is
                // handed to the controller.
                RegistryKey regKey = ((NewEntry)obj).RegKey;
                // The row leaves Entries only when the controller reports success. On false the
                // list stays unchanged and InfoText shows a translated message with the entry's
                // extension name filled in.
                if (_controller.DeleteEntry(ContextMenuItem.New, regKey))
                {
                    Entries.Remove((NewEntry)obj);
                    InfoText = "";
                }
                else
                {
                    InfoText = string.Format(MinoDor.AbstractApplication.Language.GetTranslation("PCFresh.NewContextMenu.ErrorMsg"), ((NewEntry)obj).ExtensionName);
                }

            }
            catch (Exception ex) when (ex is KeyNotFoundException || ex is AccessViolationException || ex is UnauthorizedAccessException)
            {
                // Only KeyNotFound, AccessViolation and UnauthorizedAccess exceptions reach here;
                // any other type propagates out of the command.
                MinoDor.AbstractApplication.Log.Warn("Problem removing new entry.", ex);
                InfoText = MinoDor.AbstractApplication.Language.GetTranslation("PCFresh.AdjustmentsView.EntryNotFound");
            }
        }

        private void CreateNewEntry(object obj)
        {
            try
            {                
                // The controller's result is cast to NewEntry and appended, so the list shows it
                // without a reload. The text in NewEntry is not cleared afterwards.
                NewEntry entry = (NewEntry)_controller.CreateEntry(ContextMenuItem.New, NewEntry);
                Entries.Add(entry);
                InfoText = "";
            }
            catch (Exception ex) when (ex is KeyNotFoundException || ex is AccessViolationException || ex is UnauthorizedAccessException)
            {
                // Same three exception types as in deletion; any other type propagates.
                MinoDor.AbstractApplication.Log.Warn("Problem creating new entry.", ex);
                InfoText = MinoDor.AbstractApplication.Language.GetTranslation("PCFresh.AdjustmentsView.EntryNotFound");
            }
        }
    }
}
