using System;
using System.Globalization;
using AbCommons.Models;

namespace AbCommons.Helper
{
    public static class UserAgentHelper
    {
        /// <summary>
        /// The user-agent text the maker's servers get from a program, e.g. "PCFresh/1.2 (id 7; promo PCF; Microsoft Windows NT 10.0.19045.0)".
        /// </summary>
        public static string CreateUserAgentHeaderValue(AppInformation appInformation)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}/{1} (id {2}; promo {3}; {4})",
                appInformation.AppName, appInformation.Version, appInformation.AppId, appInformation.PromoTag, Environment.OSVersion);
        }
    }
}
