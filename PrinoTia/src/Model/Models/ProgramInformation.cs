/*
 * Captures the identity of one program build (AppId, AppName, Version and PromoTag), copied from
 * an AppInformation that must not be null. Equality is decided by comparing hash codes, and the
 * hash folds the four values together with factor 7 from a start of 13.
 */
using System;
using System.Globalization;
using AbCommons.Models;
using Newtonsoft.Json;

namespace PrinoTia.Model.Models
{
    public class ProgramInformation
    {
        #region ===== Properties =====
        [JsonProperty]
        public int AppId { get; private set; }

        [JsonProperty]
        public string AppName { get; private set; }

        [JsonProperty]
        public double Version { get; private set; }

        [JsonProperty]
        public string PromoTag { get; private set; }
        #endregion ===== !Properties =====



        #region ===== Constructors =====
        /// <summary>
        /// Constructor for Serialisation. Do not use manually!
        /// </summary>
        [JsonConstructor]
        private ProgramInformation()
        {
        }


        public ProgramInformation(AppInformation appInformation)
        {
            if (appInformation == null) throw new ArgumentNullException(nameof(appInformation));

            AppId = appInformation.AppId;
            AppName = appInformation.AppName;
            Version = appInformation.Version;

            PromoTag = appInformation.PromoTag;
        }
        #endregion ===== !Constructors =====



        #region ===== Methods =====
        public override string ToString()
        {
            // Invariant culture keeps a dot in the version: version 2.1, name X, id 5 and tag P
            // give 2.1-X-(5)-P.
            return String.Format(CultureInfo.InvariantCulture, "{0}-{1}-({2})-{3}", Version, AppName, AppId, PromoTag);
        }


        public override bool Equals(object obj)
        {
            if (!(obj is ProgramInformation objProgramInformation))
                return false;

            // Two instances count as equal whenever their hash codes match.
            return objProgramInformation.GetHashCode().Equals(this.GetHashCode());
        }


        public override int GetHashCode()
        {
            var prime = 7;
            var result = 13;

            result = result * prime + AppId.GetHashCode();

            // Blank names and tags are left out, so null, empty and whitespace values hash alike.
            if (!string.IsNullOrWhiteSpace(AppName))
                result = result * prime + AppName.GetHashCode();

            result = result * prime + Version.GetHashCode();

            if (!string.IsNullOrWhiteSpace(PromoTag))
                result = result * prime + PromoTag.GetHashCode();

            return result;
        }
        #endregion ===== !Methods =====
    }
}
