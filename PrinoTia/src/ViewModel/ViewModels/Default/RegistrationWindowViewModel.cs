using AbCommons.ViewModels;
using PrinoTia.ViewModel.Enums;
using PrinoTia.ViewModel.Interfaces;
using PrinoTia.ViewModel.Mediator.Interfaces;

namespace PrinoTia.ViewModel.ViewModels.Default
{
    /// <summary>
    /// The registration window's view model: tells the pages when the window was closed.
    /// </summary>
    public class RegistrationWindowViewModel : BaseViewModel, IRegistrationWindowViewModel
    {
        private readonly IMediator _mediator;

        public RegistrationWindowViewModel(IMediator mediator)
        {
            _mediator = mediator;
        }

        public void Close()
        {
            _mediator.Send(MediatorMessage.RegistrationWindowClosed);
        }
    }
}
