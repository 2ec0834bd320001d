using System;
using System.Globalization;
using System.Threading.Tasks;
using PrinoTia.Model.Registration.Enums;

namespace PrinoTia.ViewModel.Interfaces
{
    /// <summary>
    /// Drives the registration and its pages.
    /// </summary>
    public interface IRegistrationViewModel
    {
        /// <summary>
        /// Raised when the registration window should close.
        /// </summary>
        event EventHandler<RegistrationStatus> CloseRegistrationWindowHandler;

        /// <summary>
        /// Starts the registration and shows the page it leads to.
        /// </summary>
        Task<RegistrationStatus> Register(CultureInfo cultureInfo);

        Task<RegistrationStatus> GetRegistrationStatus(CultureInfo cultureInfo);
    }
}
