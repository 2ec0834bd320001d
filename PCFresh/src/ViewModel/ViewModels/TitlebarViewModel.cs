/*
 * Holds a window title that raises change notification through SetProperty whenever it is set.
 */
using AbCommons.Commands;
using AbCommons.ViewModels;
using Microsoft.Win32;

namespace PCFresh.ViewModel.ViewModels
{
    public class TitlebarViewModel : BaseViewModel
    {
        private string _title;

        public TitlebarViewModel() { }

        public string Title { get => _title; set => SetProperty(ref _title, value); }
    }
}
