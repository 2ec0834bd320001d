/*
 * Stores one activated license for a promo tag: the license and activation strings, when it was
 * last checked online, and until when it runs. The public constructor sets ValidUntil from a
 * remaining runtime through UpdateValidUntil, which later online checks call again. Equality
 * covers only the promo tag, license and activation, ignoring case, so an entry keeps its identity
 * when its dates change.
 */
using System;
using Newtonsoft.Json;

namespace PrinoTia.Model.Models
{
    public class LicenseInformation
    {
        #region ===== Properties =====
        [JsonProperty]
        public string License { get; set; }
        [JsonProperty]
        public string PromoTag { get; set; }
        [JsonProperty]
        public string Activation { get; set; }
        [JsonProperty]
        public DateTime LastOnlineCheck { get; set; }
        [JsonProperty]
        public DateTime? ValidUntil { get; set; }
        #endregion ===== !Properties =====



        #region ===== Constructor =====
        public LicenseInformation(string promoTag, string license, string activation, TimeSpan remainingRuntime)
        {
            PromoTag = promoTag;
            License = license;
            Activation = activation;
            UpdateValidUntil(remainingRuntime);
        }
        

        /// <summary>
        /// Constructor for Serialisation. Do not use manually!
        /// </summary>
        [JsonConstructor]
        private LicenseInformation()
        {
        }
        #endregion ===== !Constructors =====



        #region ===== Methods =====
        /// <summary>
        /// ValidUntil is counted from the current UTC time, so a span of 10 days gives now plus 10
        /// days. A zero or minimum span sets ValidUntil to null instead.
        /// </summary>
        public void UpdateValidUntil(TimeSpan timeSpan)
        {
            if (timeSpan == TimeSpan.Zero || timeSpan == TimeSpan.MinValue)
            {
                ValidUntil = null;
                return;
            }

            ValidUntil = DateTime.UtcNow.Add(timeSpan);
        }


        public override bool Equals(object obj)
        {
            if (!(obj is LicenseInformation objLicenseInformation))
            {
                return false;
            }


            // Each field is lowercased before comparing, so license ABC-1 equals abc-1; a null
            // field on either side throws.
            var isLicenseEqual = objLicenseInformation.License.ToLower().Equals(License.ToLower());
            var isPromoTag = objLicenseInformation.PromoTag.ToLower().Equals(PromoTag.ToLower());
            var isActivation = objLicenseInformation.Activation.ToLower().Equals(Activation.ToLower());


            return isPromoTag && isLicenseEqual && isActivation;
        }


        /// <summary>
        /// The hash uses the strings as they are and skips null fields.
        /// </summary>
        public override int GetHashCode()
        {
            var prime = 7;
            var result = 13;

            if (License != null)
            {
                result = result * prime + License.GetHashCode();
            }

            if (PromoTag != null)
            {
                result = result * prime + PromoTag.GetHashCode();
            }

            if (Activation != null)
            {
                result = result * prime + Activation.GetHashCode();
            }

            return result;
        }
        #endregion ===== !Methods =====
    }
}
