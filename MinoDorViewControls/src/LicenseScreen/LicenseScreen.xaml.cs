/*
 * Displays how many days of a license remain and offers a buy action, driven by dependency
 * properties that a host sets. Title, DaysLeftText and ButtonStyle are plain properties computed
 * from DaysLeft through resource lookups. For that reason the DaysLeft change callback raises
 * PropertyChanged for each of them so bindings refresh. The close and buy buttons both end by
 * raising OnClose, leaving the actual closing to whoever handles that event.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using AbCommons.Helper;
using AbCommons.Models;
using AbTelemetry;

namespace MinoDor.View.Controls.LicenseScreen
{
    public partial class LicenseScreen : INotifyPropertyChanged
    {
        /// <summary>
        /// AppInformation and DaysLeft have change callbacks. Price and WebsiteUrl are plain
        /// dependency properties whose changes raise no PropertyChanged.
        /// </summary>
        public static readonly DependencyProperty AppInformationProperty = DependencyProperty.Register("AppInformation", typeof(AppInformation), typeof(LicenseScreen), new PropertyMetadata(AppInformationPropertyChanged));
        public static readonly DependencyProperty DaysLeftProperty = DependencyProperty.Register("DaysLeft", typeof(int), typeof(LicenseScreen), new PropertyMetadata(DaysLeftPropertyChanged));
        public static readonly DependencyProperty PriceProperty = DependencyProperty.Register("Price", typeof(double), typeof(LicenseScreen));
        public static readonly DependencyProperty WebsiteUrlProperty = DependencyProperty.Register("WebsiteUrl", typeof(string), typeof(LicenseScreen));

        public AppInformation AppInformation
        {
            get => (AppInformation)GetValue(AppInformationProperty);
            set => SetValue(AppInformationProperty, value);
        }

        public int DaysLeft
        {
            get => (int)GetValue(DaysLeftProperty);
            set => SetValue(DaysLeftProperty, value);
        }

        public double Price
        {
            get => (double)GetValue(PriceProperty);
            set => SetValue(PriceProperty, value);
        }

        public string WebsiteUrl
        {
            get => (string)GetValue(WebsiteUrlProperty);
            set => SetValue(WebsiteUrlProperty, value);
        }

        /// <summary>
        /// Zero days selects the expired title; any other value, negative ones included, selects
        /// the expires-soon title.
        /// </summary>
        public string Title => TryFindResource(DaysLeft == 0 ? "MinoDor.LicenseScreen.LicenseExpired" : "MinoDor.LicenseScreen.LicenseExpiresSoon") as string;

        public string DaysLeftText
        {
            get
            {
                // Picks the wording by count: 0 uses NoRemainingDays, 1 uses RemainingDay, and
                // anything else, such as 5, uses RemainingDays. The chosen resource string is then
                // formatted with DaysLeft as its only argument.
                var key = (DaysLeft == 0)
                    ? "MinoDor.LicenseScreen.NoRemainingDays"
                    : (DaysLeft == 1)
                        ? "MinoDor.LicenseScreen.RemainingDay"
                        : "MinoDor.LicenseScreen.RemainingDays";
                return string.Format(TryFindResource(key) as string, DaysLeft);
            }
        }

        public Style ButtonStyle => TryFindResource(DaysLeft == 0 ? "LicenseScreenExpiredButtonStyle" : "LicenseScreenButtonStyle") as Style;

        public LicenseScreen()
        {
            // Setting the DataContext on the content root lets the bindings inside the control
            // resolve against this instance's properties.
            InitializeComponent();
            ((FrameworkElement)Content).DataContext = this;
        }

        private static void AppInformationPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // The as-cast together with the null-conditional calls makes these callbacks do
            // nothing for any object that is not a LicenseScreen.
            var licenseScreen = dependencyObject as LicenseScreen;
            licenseScreen?.OnPropertyChanged("AppInformation");
        }

        private static void DaysLeftPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var licenseScreen = dependencyObject as LicenseScreen;
            licenseScreen?.OnPropertyChanged("ButtonStyle");
            licenseScreen?.OnPropertyChanged("Title");
            licenseScreen?.OnPropertyChanged("DaysLeftText");
        }
        
        private void Close()
        {
            OnClose?.Invoke(this, new System.EventArgs());
        }

        public event System.EventHandler OnClose;

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// A non-empty WebsiteUrl takes priority. Otherwise the special-offer URL for the app is
        /// opened when the helper returns one, and nothing is opened when it returns null or empty.
        /// Close is raised in every case.
        /// </summary>
        private void OnBuyClick(object sender, RoutedEventArgs e)
        {
            AbTelemetryFacade.AddLocalEventTelemetry("limitation_screens", "tip_clicked", false);
            if (!string.IsNullOrEmpty(WebsiteUrl))
            {
                InternetHelper.OpenUrl(WebsiteUrl);
            }
            else
            {
                var specialOfferUrl = Helper.DiscountAndUrlHelper.GetOfferUrl(AppInformation, Helper.Dialog.TrialExpiredSpecialOffer);

                if (!string.IsNullOrEmpty(specialOfferUrl))
                {
                    InternetHelper.OpenUrl(specialOfferUrl);
                }
            }

            Close();
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
