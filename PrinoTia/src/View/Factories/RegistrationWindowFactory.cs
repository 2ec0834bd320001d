/*
 * Creates the registration window for a registration type and the view model behind it; each call
 * returns a new instance for the caller to show.
 */
using System.Windows;
using PrinoTia.Model.Enums;
using PrinoTia.View.Windows;
using PrinoTia.View.Windows.MelvaLio;
using PrinoTia.ViewModel.Interfaces;
using PrinoTia.ViewModel.Mediator.Interfaces;
using PrinoTia.ViewModel.ViewModels.Default;

namespace PrinoTia.View.Factories
{
    public static class RegistrationWindowFactory
    {
        public static IRegistrationWindowViewModel GetNewRegistrationWindowViewModel(PrinoTiaTypeEnum registrationType, IMediator mediator)
        {
            // A new view model per call, holding the mediator passed in.
            return new RegistrationWindowViewModel(mediator);
        }

        /// <summary>
        /// The window of the registration type: Default, License or MelvaLio (BrameVel).
        /// </summary>
        public static Window GetNewRegistrationWindowInstance(PrinoTiaTypeEnum registrationType)
        {
            switch (registrationType)
            {
                case PrinoTiaTypeEnum.License:
                    return new LicenseRegistrationWindow();
                case PrinoTiaTypeEnum.MelvaLio:
                    return new BrameVelWindow();
                // Any other value, including one outside the named members, falls back to the
                // default window.
                default:
                    return new DefaultRegistrationWindow();
            }
        }
    }
}
