/*
 * Listens for ShowError, keeps the text as the shown message, and switches the window to the error
 * page by sending ShowPage itself, so whoever sends ShowError does not also have to send a page.
 */
using System.Windows.Input;
using AbCommons.Commands;
using AbLog.Commons.Interfaces;
using PrinoTia.ViewModel.Enums;
using PrinoTia.ViewModel.Interfaces.Pages;
using PrinoTia.ViewModel.Mediator.Interfaces;

namespace PrinoTia.ViewModel.ViewModels.Default.Pages
{
    /// <summary>
    /// Shows what went wrong (on the message ShowError) and where to get help; back leads to the online registration.
    /// </summary>
    public class ErrorViewModel : PageViewModel, IErrorViewModel
    {
        private string _message;

        public ErrorViewModel(IAbLog logger, IMediator mediator, string contactUrl)
        {
            ContactUrl = contactUrl;
            BackCommand = new RelayCommand(_ => mediator.Send(MediatorMessage.ShowPage, RegistrationPage.OnlineRegistration));
            mediator.Register(MediatorMessage.ShowError, message =>
            {
                // A parameter that is not a string leaves the message null.
                Message = message as string;
                logger?.Warn("Registration error: " + Message);
                // Sent after Message is set, so the page already has the new text when it becomes
                // visible.
                mediator.Send(MediatorMessage.ShowPage, RegistrationPage.Error);
            });
        }

        public string Message
        {
            get => _message;
            private set => SetProperty(ref _message, value);
        }

        public string ContactUrl { get; }

        public ICommand BackCommand { get; }
    }
}
