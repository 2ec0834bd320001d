using System;
using AbCommons.Models;

namespace MinoDor.Helper
{
    /// <summary>
    /// The dialogs an offer is opened from.
    /// </summary>
    public enum Dialog
    {
        TrialExpiredSpecialOffer
    }

    public static class DiscountAndUrlHelper
    {
        /// <summary>
        /// The shop's offer page; the host program sets it. While it is empty there is no offer URL.
        /// </summary>
        public static string OfferPageUrl { get; set; }

        /// <summary>
        /// The offer page for the product, with its promo tag and the dialog it is opened from; empty when
        /// no offer page is set (the screens then open nothing).
        /// </summary>
        public static string GetOfferUrl(AppInformation appInformation, Dialog dialog)
        {
            if (string.IsNullOrEmpty(OfferPageUrl))
            {
                return string.Empty;
            }

            return OfferPageUrl + "?app=" + appInformation?.AppId + "&promo=" + Uri.EscapeDataString(appInformation?.PromoTag ?? string.Empty) + "&dialog=" + dialog;
        }
    }
}
