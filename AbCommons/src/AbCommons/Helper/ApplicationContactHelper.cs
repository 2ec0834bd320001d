using System;
using System.Globalization;
using AbCommons.Models;

namespace AbCommons.Helper
{
    public static class ApplicationContactHelper
    {
        /// <summary>
        /// The maker's contact page (a placeholder host).
        /// </summary>
        private const string ContactPage = "https://support.example/contact";

        /// <summary>
        /// The dialogs that offer a way to contact the support.
        /// </summary>
        public enum Dialog
        {
            UnregisteredRegistrationWindow
        }

        /// <summary>
        /// The contact page's address, telling the support which program, version and dialog the user comes from and
        /// the user's e-mail address (left out when empty).
        /// </summary>
        public static string GetContactUrl(Dialog dialog, AppInformation appInformation, string email)
        {
            var url = string.Format(CultureInfo.InvariantCulture, "{0}?app={1}&version={2}&dialog={3}", ContactPage,
                Uri.EscapeDataString(appInformation?.AppName ?? string.Empty), appInformation?.Version, dialog);
            return string.IsNullOrWhiteSpace(email) ? url : url + "&email=" + Uri.EscapeDataString(email);
        }
    }
}
