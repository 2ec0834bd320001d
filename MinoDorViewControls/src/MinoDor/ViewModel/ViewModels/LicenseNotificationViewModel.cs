/*
 * Backs a license notification with the remaining days, a day-count text, a button style and a buy
 * command, all read from the LicenseScreenParameter passed in. Buying logs telemetry, then opens
 * the override link if one is set, otherwise the special-offer URL when one exists. Unlike the
 * full license screen, it closes nothing itself.
 */
using System.Windows;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.Helper;
using AbCommons.Models;
using MinoDor.Model.LicenseScreen;
using AbNotification.ViewModel.ViewModels;
using AbTelemetry;

namespace MinoDor.ViewModel.ViewModels
{
    public class LicenseNotificationViewModel : NotificationViewModel
    {
        private LicenseScreenParameter _parameter;

        /// <summary>
        /// Read from the parameter on each access; no change notification is raised for it or for
        /// the properties derived from it.
        /// </summary>
        public int DaysLeft => _parameter.DaysLeft;

        public Style ButtonStyle => Application.Current.TryFindResource(DaysLeft == 0 ? "LicenseScreenExpiredButtonNotificationStyle" : "LicenseScreenButtonNotificationStyle") as Style;

        public ICommand BuyCommand { get; set; }

        /// <summary>
        /// The parameter and its AppInformation must be non-null, since the title is read from them
        /// here.
        /// </summary>
        public LicenseNotificationViewModel(LicenseScreenParameter parameter)
        {
            _parameter = parameter;
            Title = _parameter.AppInformation.Title;
            IsCloseButtonVisible = true;
            BuyCommand = new RelayCommand(OnBuy);
        }

        public string DaysLeftText
        {
            get
            {
                // Same count rule as the license screen: 0, 1, or any other number each pick one
                // of three resource strings.
                var key = (DaysLeft == 0)
                    ? "MinoDor.LicenseScreen.NoRemainingDays"
                    : (DaysLeft == 1)
                        ? "MinoDor.LicenseScreen.RemainingDay"
                        : "MinoDor.LicenseScreen.RemainingDays";
                return string.Format(Application.Current.TryFindResource(key) as string, DaysLeft);
            }
        }

        private void OnBuy(object obj)
        {
            AbTelemetryFacade.AddLocalEventTelemetry("limitation_screens", "tip_clicked", false);
            if (!string.IsNullOrEmpty(_parameter.OverrideWebsiteLink))
            {
                InternetHelper.OpenUrl(_parameter.OverrideWebsiteLink);
            }
            else
            {
                var specialOfferUrl = Helper.DiscountAndUrlHelper.GetOfferUrl(_parameter.AppInformation, Helper.Dialog.TrialExpiredSpecialOffer);

                if (!string.IsNullOrEmpty(specialOfferUrl))
                {
                    InternetHelper.OpenUrl(specialOfferUrl);
                }
            }
        }
    }
}
