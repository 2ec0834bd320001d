/*
 * Offers one command that sends RegistrationFinished with Registered; the registration view model
 * answers by raising its close event with that status, so the window closes.
 */
using System.Windows.Input;
using AbCommons.Commands;
using PrinoTia.Model.Registration.Enums;
using PrinoTia.ViewModel.Enums;
using PrinoTia.ViewModel.Interfaces.Pages;
using PrinoTia.ViewModel.Mediator.Interfaces;

namespace PrinoTia.ViewModel.ViewModels.Default.Pages
{
    /// <summary>
    /// The program is registered; closing ends the registration.
    /// </summary>
    public class SuccessViewModel : PageViewModel, ISuccessViewModel
    {
        public SuccessViewModel(IMediator mediator)
        {
            CloseCommand = new RelayCommand(_ => mediator.Send(MediatorMessage.RegistrationFinished, RegistrationStatus.Registered));
        }

        public ICommand CloseCommand { get; }
    }
}
