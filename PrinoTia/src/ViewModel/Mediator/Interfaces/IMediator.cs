using System;
using PrinoTia.ViewModel.Enums;

namespace PrinoTia.ViewModel.Mediator.Interfaces
{
    /// <summary>
    /// Message bus between the registration view models.
    /// </summary>
    public interface IMediator
    {
        void Register(MediatorMessage message, Action<object> callback);
        void Send(MediatorMessage message, object parameter = null);
    }
}
