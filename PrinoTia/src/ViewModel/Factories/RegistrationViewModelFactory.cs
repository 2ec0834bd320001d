/*
 * Builds the top-level registration view model and the e-mail registration page's view model by
 * passing the given services straight to the Default constructors. Each constructor registers its
 * own mediator callbacks, so every instance built with the same mediator reacts to its messages.
 */
using System.Globalization;
using AbCommons.Models;
using AbLanguage;
using AbLog.Commons.Interfaces;
using PrinoTia.Model.Enums;
using PrinoTia.Model.Interfaces;
using PrinoTia.Model.Providers.Interfaces;
using PrinoTia.ViewModel.Interfaces;
using PrinoTia.ViewModel.Interfaces.Pages;
using PrinoTia.ViewModel.Mediator.Interfaces;
using PrinoTia.ViewModel.ViewModels.Default;
using PrinoTia.ViewModel.ViewModels.Default.Pages;

namespace PrinoTia.ViewModel.Factories
{
    /// <summary>
    /// Every registration type registers by e-mail with the same view models; only their windows and views differ.
    /// </summary>
    public static class RegistrationViewModelFactory
    {
        /// <summary>
        /// The mediator passed here must be the one the page view models use, since pages are
        /// switched only through its messages.
        /// </summary>
        public static IRegistrationViewModel GetNewRegistrationViewModel(PrinoTiaTypeEnum registrationType, AppInformation appInformation, IAbLog logger,
            IMediator mediator, IRegistrationManager registrationManager)
        {
            return new RegistrationViewModel(appInformation, logger, mediator, registrationManager);
        }

        /// <summary>
        /// The culture given here is kept by the page and used for its online registration request.
        /// </summary>
        public static IOnlineRegistrationViewModel GetNewOnlineRegistrationViewModel(PrinoTiaTypeEnum registrationType, IRegistrationManager registrationManager,
            IEmailValidationProvider emailValidationProvider, IMediator mediator, IAbLog logger, AppInformation appInformation, CultureInfo cultureInfo, Language language)
        {
            return new OnlineRegistrationViewModel(registrationManager, emailValidationProvider, mediator, logger, appInformation, cultureInfo, language);
        }
    }
}
