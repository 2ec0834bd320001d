using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbStartup;
using MinoDor;

namespace PCFresh.ViewModel.ViewModels
{
    /// <summary>
    /// The autorun creation screen: adds a program to the current user's Run key.
    /// </summary>
    public class AutorunCreationViewModel : BaseViewModel
    {
        private string _name = string.Empty;
        private string _path = string.Empty;

        public AutorunCreationViewModel()
        {
            CreateEntryCommand = new RelayCommand(CreateEntry);
        }

        /// <summary>
        /// The name of the new entry.
        /// </summary>
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        /// <summary>
        /// The program to start, with its parameters.
        /// </summary>
        public string Path
        {
            get => _path;
            set => SetProperty(ref _path, value);
        }

        /// <summary>
        /// Creates the entry; without a name or a program nothing is created.
        /// </summary>
        public ICommand CreateEntryCommand { get; }

        private void CreateEntry(object parameter)
        {
            if (string.IsNullOrWhiteSpace(Name) || string.IsNullOrWhiteSpace(Path))
            {
                return;
            }

            new AbStartupController().CreateRegistryEntry(Name.Trim(), Path.Trim());
            AbstractApplication.Log.Info("Autostart created: " + Name + " - " + Path);
        }
    }
}
